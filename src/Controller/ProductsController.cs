/*
 * Lists products for OData queries and fetches one product by its string number through
 * ApiRepository. It answers 404 with a short message when no product matches.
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
	public sealed class ProductsController : ApiController
	{
		[EnableQuery]
		public IQueryable<Product> Get()
		{
			IEnumerable<Product> items = repository.GetProducts(this.Request);

			return items.AsQueryable();
		}

		[EnableQuery]
		public Product Get(string id)
		{
			// The id stays a string and reaches GetProductByNumber without any parsing.
			var item = repository.GetProductByNumber(id, this.Request);
			if (item == null)
			{
				throw new HttpResponseException(this.Request.CreateErrorResponse(HttpStatusCode.NotFound, "Item Not Found."));
			}

			return item;
		}

		private readonly ApiRepository repository = new ApiRepository();
	}
}
