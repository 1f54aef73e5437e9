/*
 * Converts a stock list into its web form by mapping each stock through ProductStock.ConvertFrom,
 * which in turn maps the batches. It also adds the list's own link, keyed by its Guid Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web.Http.Routing;

using Brarovo.Front.Api.Data.Common;
using Brarovo.Front.Api.Data.ProductStocks;

using IOperationService = Brarovo.Front.Api.V9Preview3.IOperationService;

namespace Brarovo.Front.Api.WebServer.Data
{
    public sealed class ProductStocksList
    {
        /// <summary>
        /// Returns null for a null source. Stocks is built with ToList, so a null stock inside the
        /// source list becomes a null element.
        /// </summary>
        internal static ProductStocksList ConvertFrom(IProductStocksList source, IOperationService os, HttpRequestMessage request)
        {
            if (source == null)
                return null;

            return new ProductStocksList
            {
                Id = source.Id,
                Stocks = source.Stocks.Select(i => ProductStock.ConvertFrom(i, os, request)).ToList(),
                Url = GetUrl(source, request)
            };
        }

        internal static Uri GetUrl(IProductStocksList source, HttpRequestMessage request)
        {
            if (source == null)
                return null;

            return GetUrl(source.Id, request);
        }

        /// <summary>
        /// Links use the shared API route with controller productstockslists and the Guid as id.
        /// </summary>
        internal static Uri GetUrl(Guid id, HttpRequestMessage request)
        {
            var helper = new UrlHelper(request);
            var routeValueDictionary = new RouteHelperWithId { controller = "productstockslists", id = id };
            string link = helper.Link(RouteHelper.ApiName, routeValueDictionary);

            return new Uri(link);
        }

        public Guid Id { get; set; }

        public ICollection<ProductStock> Stocks { get; set; }

        public Uri Url { get; set; }
    }
}
