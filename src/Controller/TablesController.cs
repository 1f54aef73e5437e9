/*
 * Lists tables with OData query options and returns one table by its integer number, responding
 * 404 when the repository returns null.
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
	public sealed class TablesController : ApiController
	{
		[EnableQuery]
		public IQueryable<Table> Get()
		{
			IEnumerable<Table> items = repository.GetTables(this.Request);

			return items.AsQueryable();
		}

		[EnableQuery]
		public Table Get(int id)
		{
			// Tables are looked up by number, not by Guid, which matches the int route id.
			var item = repository.GetTableByNumber(id, this.Request);
			if (item == null)
			{
				throw new HttpResponseException(this.Request.CreateErrorResponse(HttpStatusCode.NotFound, "Item Not Found."));
			}

			return item;
		}

		private readonly ApiRepository repository = new ApiRepository();
	}
}
