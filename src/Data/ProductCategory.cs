/*
 * Maps a product category to its id, name and own link, and supplies the category link that
 * Product uses for its Category field. Unlike products, categories are linked by their Guid Id.
 */
using System;
using System.Net.Http;
using System.Web.Http.Routing;

using Brarovo.Front.Api.Data.Assortment;
using Brarovo.Front.Api.Data.Common;

using IOperationService = Brarovo.Front.Api.V9Preview3.IOperationService;

namespace Brarovo.Front.Api.WebServer.Data
{
    public sealed class ProductCategory
    {
        internal static ProductCategory ConvertFrom(IProductCategory source, IOperationService os, HttpRequestMessage request)
        {
            if (source == null)
                return null;

            return new ProductCategory
            {
                Id = source.Id,
                Name = source.Name,
                Url = GetUrl(source, request)
            };
        }

        internal static Uri GetUrl(IProductCategory source, HttpRequestMessage request)
        {
            if (source == null)
                return null;

            return GetUrl(source.Id, request);
        }

        /// <summary>
        /// Creates the link from the shared API route with controller productcategories and the
        /// Guid as id. UrlHelper.Link returns an absolute URL string, which the Uri constructor
        /// then parses.
        /// </summary>
        internal static Uri GetUrl(Guid id, HttpRequestMessage request)
        {
            var helper = new UrlHelper(request);
            var routeValueDictionary = new RouteHelperWithId { controller = "productcategories", id = id };
            string link = helper.Link(RouteHelper.ApiName, routeValueDictionary);

            return new Uri(link);
        }

        public Guid Id { get; set; }

        public string Name { get; set; }

        public Uri Url { get; set; }
    }
}
