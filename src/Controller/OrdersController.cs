/*
 * Lists orders for OData queries and returns a single order by Guid. Both actions go through
 * ApiRepository with the current request, and a missing order yields a 404.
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
	public sealed class OrdersController : ApiController
	{
		[EnableQuery]
		public IQueryable<Order> Get()
		{
			IEnumerable<Order> items = repository.GetOrders(this.Request);

			return items.AsQueryable();
		}

		[EnableQuery]
		public Order Get(Guid id)
		{
			var item = repository.GetOrderById(id, this.Request);
			// Throwing HttpResponseException ends the action and sends the 404 response as built.
			if (item == null)
			{
				throw new HttpResponseException(this.Request.CreateErrorResponse(HttpStatusCode.NotFound, "Item Not Found."));
			}

			return item;
		}

		private readonly ApiRepository repository = new ApiRepository();
	}
}
