/*
 * Serves clients over OData. The list action hands the repository's clients to EnableQuery so that
 * query options such as filtering and paging apply. The Guid action returns one client or a 404.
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
	public sealed class ClientsController : ApiController
	{
		[EnableQuery]
		public IQueryable<Client> Get()
		{
			IEnumerable<Client> items = repository.GetClients(this.Request);

			return items.AsQueryable();
		}

		[EnableQuery]
		public Client Get(Guid id)
		{
			var item = repository.GetClientById(id, this.Request);
			// A missing client becomes a 404 error response instead of a null body.
			if (item == null)
			{
				throw new HttpResponseException(this.Request.CreateErrorResponse(HttpStatusCode.NotFound, "Item Not Found."));
			}

			return item;
		}

		private readonly ApiRepository repository = new ApiRepository();
	}
}
