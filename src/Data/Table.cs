/*
 * Converts a table into its Guid id, its number and a link. The link uses the route with
 * controller tables and is keyed by the table Number, not by Id; Order and Section build their
 * table links and entries from here.
 */
using Brarovo.Front.Api.Data.Organization.Sections;
using System;
using System.Net.Http;
using System.Web.Http.Routing;

namespace Brarovo.Front.Api.WebServer.Data
{
    public sealed class Table
    {
        internal static Table ConvertFrom(ITable source, IOperationService os, HttpRequestMessage request)
        {
            if (source == null) return null;

            return new Table
            {
                Id = source.Id,
                Number = source.Number,
                Url = GetUrl(source, request)
            };
        }

        /// <summary>
        /// A null table gives a null link instead of a route built from a default number.
        /// </summary>
        internal static Uri GetUrl(ITable source, HttpRequestMessage request) =>
            source == null ?
                null :
                GetUrl(source.Number, request);


        internal static Uri GetUrl(int id, HttpRequestMessage request)
        {
            var urlHelper = new UrlHelper(request);
            var routeKeysHelper = new RouteHelperWithId { controller = "tables", id = id };

            return new Uri(urlHelper.Link(RouteHelper.ApiName, routeKeysHelper));
        }

        public Guid Id { get; set; }
        public int Number { get; set; }

        public Uri Url { get; set; }
    }
}
