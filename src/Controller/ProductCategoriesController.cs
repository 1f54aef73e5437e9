/*
 * Lists product categories for OData querying and returns one category by Guid. A null repository
 * result becomes a 404 Not Found response with a short message.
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
	public sealed class ProductCategoriesController : ApiController
	{
		[EnableQuery]
		public IQueryable<ProductCategory> Get()
		{
			IEnumerable<ProductCategory> items = repository.GetProductCategories(this.Request);

			return items.AsQueryable();
		}

		[EnableQuery]
		public ProductCategory Get(Guid id)
		{
			var item = repository.GetProductCategoryById(id, this.Request);
			if (item == null)
			{
				throw new HttpResponseException(this.Request.CreateErrorResponse(HttpStatusCode.NotFound, "Item Not Found."));
			}

			return item;
		}

		/// <summary>
		/// A new ApiRepository is created with each controller instance, and Web API builds one
		/// instance per request.
		/// </summary>
		private readonly ApiRepository repository = new ApiRepository();
	}
}
