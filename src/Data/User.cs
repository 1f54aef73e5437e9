/*
 * Maps a user to its id, name, session state and cell phone plus a link. It also provides the user
 * link that KitchenOrder uses for its Waiter. User links are keyed by Name, not by the Guid Id.
 */
using System;
using System.Net.Http;
using System.Web.Http.Routing;

using Brarovo.Front.Api.Data.Common;
using Brarovo.Front.Api.Data.Security;

using IOperationService = Brarovo.Front.Api.V9Preview3.IOperationService;

namespace Brarovo.Front.Api.WebServer.Data
{
    public sealed class User
    {
        internal static User ConvertFrom(IUser source, IOperationService os, HttpRequestMessage request)
        {
            if (source == null)
                return null;

            return new User
                   {
                       Id = source.Id,
                       Name = source.Name,
                       IsSessionOpen = source.IsSessionOpen,
                       CellPhone = source.CellPhone,
                       Url = GetUrl(source, request)
                   };
        }

        /// <summary>
        /// A null user gives a null link, so an order without a waiter gets a null Waiter URL.
        /// </summary>
        internal static Uri GetUrl(IUser source, HttpRequestMessage request)
        {
            if (source == null)
                return null;

            return GetUrl(source.Name, request);
        }

        /// <summary>
        /// Builds the link on the shared API route with controller users and the user's name as id.
        /// </summary>
        internal static Uri GetUrl(string id, HttpRequestMessage request)
        {
            var helper = new UrlHelper(request);
            var routeValueDictionary = new RouteHelperWithId { controller = "users", id = id };
            string link = helper.Link(RouteHelper.ApiName, routeValueDictionary);

            return new Uri(link);
        }

        public Guid Id { get; set; }

        public string Name { get; set; }

        public bool IsSessionOpen { get; set; }

        public string CellPhone { get; set; }

        public Uri Url { get; set; }
    }
}
