/*
 * Lists product groups with OData query options and returns one group by Guid, replying 404 with a
 * short message when the repository finds nothing.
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
	public sealed class ProductGroupsController : ApiController
	{
		[EnableQuery]
		public IQueryable<ProductGroup> Get()
		{
			IEnumerable<ProductGroup> items = repository.GetProductGroups(this.Request);

			// EnableQuery applies options such as $filter, $orderby and $top to this queryable
			// after the action returns.
			return items.AsQueryable();
		}

		[EnableQuery]
		public ProductGroup Get(Guid id)
		{
			var item = repository.GetProductGroupById(id, this.Request);
			if (item == null)
			{
				throw new HttpResponseException(this.Request.CreateErrorResponse(HttpStatusCode.NotFound, "Item Not Found."));
			}

			return item;
		}

		private readonly ApiRepository repository = new ApiRepository();
	}
}
