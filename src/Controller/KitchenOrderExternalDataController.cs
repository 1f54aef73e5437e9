/*
 * Handles an HTTP GET by passing the id, the custom string and the current request to the
 * repository, then returning its result as the response body.
 */
using Brarovo.Front.Api.WebServer.Repository;
using System;
using System.Net;
using System.Net.Http;
using System.Web.Http;

namespace Brarovo.Front.Api.WebServer.Controller
{
    public sealed class KitchenOrderExternalDataController : ApiController
    {
        private readonly ApiRepository repository = new ApiRepository();

        public HttpResponseMessage Get(Guid id, string custom)
        {
            var result = repository.GetKitchenOrderExternalData(id, custom, Request);
            // Replies with status OK whenever the repository call returns, with its result as the
            // body, even if that result is null.
            return Request.CreateResponse(HttpStatusCode.OK, result);
        }
    }
}
