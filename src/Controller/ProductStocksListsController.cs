/*
 * Lists product stock lists for OData querying and returns one list by Guid. A null from the
 * repository becomes a 404 Not Found error response.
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
	public sealed class ProductStocksListsController : ApiController
	{
		[EnableQuery]
		public IQueryable<ProductStocksList> Get()
		{
			IEnumerable<ProductStocksList> items = repository.GetProductStocksLists(this.Request);

			return items.AsQueryable();
		}

		[EnableQuery]
		public ProductStocksList Get(Guid id)
		{
			// The lookup is by Guid, and the current request is passed along with the id.
			var item = repository.GetProductStocksListById(id, this.Request);
			if (item == null)
			{
				throw new HttpResponseException(this.Request.CreateErrorResponse(HttpStatusCode.NotFound, "Item Not Found."));
			}

			return item;
		}

		private readonly ApiRepository repository = new ApiRepository();
	}
}
