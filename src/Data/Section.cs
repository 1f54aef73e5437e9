/*
 * Converts a restaurant section into its id, its name, its tables converted one by one by Table,
 * and a link to itself. The link uses the route with controller sections and is keyed by the
 * section's Name rather than its Guid Id.
 */
using Brarovo.Front.Api.Data.Organization.Sections;
using System;
using System.Linq;
using System.Net.Http;
using System.Web.Http.Routing;

namespace Brarovo.Front.Api.WebServer.Data
{
    public sealed class Section
    {
        internal static Section ConvertFrom(IRestaurantSection source, IOperationService os, HttpRequestMessage request)
        {
            if (source == null) return null;

            return new Section
            {
                Id = source.Id,
                Name = source.Name,
                Tables = source.Tables
                .Select(t => Data.Table.ConvertFrom(t, os, request))
                .ToList(),
                Url = GetUrl(source, request)
            };
        }

        /// <summary>
        /// A null section gives a null link; otherwise the name string becomes the route key, so
        /// sections are addressed by name.
        /// </summary>
        internal static Uri GetUrl(IRestaurantSection source, HttpRequestMessage request) =>
            source == null ?
                null :
                GetUrl(source.Name, request);


        internal static Uri GetUrl(string id, HttpRequestMessage request)
        {
            var urlHelper = new UrlHelper(request);
            var routeKeysHelper = new RouteHelperWithId { controller = "sections", id = id };

            return new Uri(urlHelper.Link(RouteHelper.ApiName, routeKeysHelper));
        }

        public Guid Id { get; set; }
        public string Name { get; set; }
        public System.Collections.Generic.ICollection<Table> Tables { get; set; }

        public Uri Url { get; set; }
    }
}
