/*
 * Maps a source client to a name, a surname and a link; the link is built from the client's Guid
 * id through the shared API route with controller set to clients.
 */
using Brarovo.Front.Api.Data.Brd;
using System.Net.Http;
using System.Web.Http.Routing;

namespace Brarovo.Front.Api.WebServer.Data
{
    public sealed class Client
    {
        internal static Client ConvertFrom(IClient source, IOperationService os, HttpRequestMessage request)
        {
            if (source == null) return null;

            return new Client
            {
                Name = source.Name,
                Surname = source.Surname,
                Url = GetUrl(source, request)
            };
        }

        /// <summary>
        /// A null client gives a null link instead of a route with no id, so callers such as
        /// Delivery can pass a missing client straight through.
        /// </summary>
        internal static System.Uri GetUrl(IClient source, HttpRequestMessage request) =>
            source == null ?
                null :
                GetUrl(source.Id, request);


        internal static System.Uri GetUrl(System.Guid id, HttpRequestMessage request)
        {
            var urlHelper = new UrlHelper(request);
            var routeKeysHelper = new RouteHelperWithId { controller = "clients", id = id };

            return new System.Uri(urlHelper.Link(RouteHelper.ApiName, routeKeysHelper));
        }

        public string Name { get; set; }
        public string Surname { get; set; }

        public System.Uri Url { get; set; }
    }
}
