/*
 * Lists sections and finds one section by name, with a 404 when it is missing. Given an id and a
 * custom path, it resolves a product group from the repository.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using Microsoft.AspNet.OData;

using Brarovo.Front.Api.WebServer.Data;
using Brarovo.Front.Api.WebServer.Repository;

namespace Brarovo.Front.Api.WebServer.Controller
{
	public sealed class SectionsController : ApiController
	{
		[EnableQuery]
		public ProductGroup Get(string id, string custom)
		{
			// Splitting on '/' turns "a/b" into [a, b], and a trailing slash adds an empty last
			// element. Unlike the by-name action, a null group is returned without a 404.
			string[] groupArray = custom.Split('/');
			return repository.GetProductGroup(id, groupArray, this.Request);
		}

		[EnableQuery]
		public IQueryable<Section> Get()
		{
			IEnumerable<Section> items = repository.GetSections(this.Request);

			return items.AsQueryable();
		}

		[EnableQuery]
		public Section Get(string id)
		{
			var item = repository.GetSectionByName(id, this.Request);
			if (item == null)
			{
				throw new HttpResponseException(this.Request.CreateErrorResponse(HttpStatusCode.NotFound, "Item Not Found."));
			}

			return item;
		}

		private readonly ApiRepository repository = new ApiRepository();
	}
}
