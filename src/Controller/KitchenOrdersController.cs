/*
 * Lists kitchen orders with OData query options applied by EnableQuery. It also fetches one
 * kitchen order by its integer number and answers 404 when the repository returns null.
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
	public sealed class KitchenOrdersController : ApiController
	{
		[EnableQuery]
		public IQueryable<KitchenOrder> Get()
		{
			// AsQueryable wraps the repository's sequence so that the OData options can be
			// composed over it.
			IEnumerable<KitchenOrder> items = repository.GetKitchenOrders(this.Request);

			return items.AsQueryable();
		}

		[EnableQuery]
		public KitchenOrder Get(int id)
		{
			var item = repository.GetKitchenOrderByNumber(id, this.Request);
			if (item == null)
			{
				throw new HttpResponseException(this.Request.CreateErrorResponse(HttpStatusCode.NotFound, "Item Not Found."));
			}

			return item;
		}

		private readonly ApiRepository repository = new ApiRepository();
	}
}
