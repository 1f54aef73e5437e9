/*
 * Action filter that admits a request only when it carries the key of a logged-in client, unless
 * the action is marked AllowAnonymous. FindKey reads the key from the query string, falling back
 * to the cookie, and answers 401 when it is absent and 403 when it is not a Guid. CheckClient then
 * gives 403 for unknown clients and refreshes the access time of known ones.
 */
namespace Brarovo.Front.Api.WebServer.Auth {
	using System;
	using System.Linq;
	using System.Net;
	using System.Net.Http;
	using System.Web.Http;
	using System.Web.Http.Controllers;
	using System.Web.Http.Filters;

	sealed class Validator : ActionFilterAttribute {
		public const string TokenName = "key";

		readonly SlotsManager slots;

		public Validator(SlotsManager slots) {
			this.slots = slots;
		}

		public override void OnActionExecuting(HttpActionContext actionContext) {
			base.OnActionExecuting(actionContext);

			if (actionContext.ActionDescriptor.GetCustomAttributes<AllowAnonymousAttribute>().Any()) return;

			var key = FindKey(actionContext.Request);

			if (!slots.CheckClient(key)) {
				PluginContext.Log.InfoFormat("Client '{0}' not logged in.", key);
				throw new HttpResponseException(actionContext.Request.CreateErrorResponse(HttpStatusCode.Forbidden, "Client not logged in."));
			}
		}

		public static Guid FindKey(HttpRequestMessage request) {
			// A key repeated in the query string or cookies makes SingleOrDefault throw rather
			// than pick one.
			var keyString = request.GetQueryNameValuePairs().SingleOrDefault(pair => pair.Key == TokenName).Value;
			if (String.IsNullOrEmpty(keyString)) {
				keyString = request.Headers.GetCookies().SelectMany(h => h.Cookies).SingleOrDefault(p => p.Name == TokenName)?.Value;
			}

			if (String.IsNullOrEmpty(keyString)) {
				PluginContext.Log.Info("No auth key.");
				throw new HttpResponseException(request.CreateErrorResponse(HttpStatusCode.Unauthorized, "Log in first."));
			}

			Guid keyGuid;
			if (!Guid.TryParse(keyString, out keyGuid)) {
				PluginContext.Log.InfoFormat("Invalid key format '{0}'.", keyString);
				throw new HttpResponseException(request.CreateErrorResponse(HttpStatusCode.Forbidden, "Invalid key format."));
			}

			return keyGuid;
		}
	}
}
