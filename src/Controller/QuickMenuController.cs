/*
 * Returns quick-menu product groups for OData querying. Without an id it uses the parameterless
 * repository call, and with a Guid it uses the overload that takes that id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using Microsoft.AspNet.OData;

using Brarovo.Front.Api.WebServer.Data;
using Brarovo.Front.Api.WebServer.Repository;

namespace Brarovo.Front.Api.WebServer.Controller
{
	public sealed class QuickMenuController : ApiController
	{
		[EnableQuery]
		public IQueryable<ProductGroup> Get()
		{
			IEnumerable<ProductGroup> items = repository.GetQuickMenu(this.Request);

			return items.AsQueryable();
		}

		/// <summary>
		/// This returns a collection, so an unknown id gives whatever the repository returns
		/// instead of a 404.
		/// </summary>
		[EnableQuery]
		public IQueryable<ProductGroup> Get(Guid id)
		{
			IEnumerable<ProductGroup> items = repository.GetQuickMenu(id, this.Request);

			return items.AsQueryable();
		}

		private readonly ApiRepository repository = new ApiRepository();
	}
}
