/*
 * Lists deliveries with OData query support and looks up one delivery by its integer number,
 * answering 404 when the repository finds none.
 */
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
	public sealed class DeliveriesController : ApiController
	{
		[EnableQuery]
		public IQueryable<Delivery> Get()
		{
			IEnumerable<Delivery> items = repository.GetDeliveries(this.Request);

			return items.AsQueryable();
		}

		[EnableQuery]
		public Delivery Get(int id)
		{
			var item = repository.GetDeliveryByNumber(id, this.Request);
			// The lookup is by delivery number, not by Guid. A null result is turned into an
			// HttpResponseException that carries a 404.
			if (item == null)
			{
				throw new HttpResponseException(this.Request.CreateErrorResponse(HttpStatusCode.NotFound, "Item Not Found."));
			}

			return item;
		}

		private readonly ApiRepository repository = new ApiRepository();
	}
}
