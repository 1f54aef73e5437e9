/*
 * Lists users for OData querying and returns one user looked up by name. It gives a 404 with a
 * short message when no user matches.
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
	public sealed class UsersController : ApiController
	{
		[EnableQuery]
		public IQueryable<User> Get()
		{

			IEnumerable<User> items = repository.GetUsers(this.Request);

			return items.AsQueryable();
		}

		[EnableQuery]
		public User Get(string id)
		{
			// The string id is used as the user name for the lookup.
			var item = repository.GetUserByName(id, this.Request);
			if (item == null)
			{
				throw new HttpResponseException(this.Request.CreateErrorResponse(HttpStatusCode.NotFound, "Item Not Found."));
			}

			return item;
		}

		private readonly ApiRepository repository = new ApiRepository();
	}
}
