/*
 * Maps one product's stock entry to a product link, its cook debt and a list of batches converted
 * by ProductBatch.ConvertFrom. ProductStocksList calls it for every stock.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

using Brarovo.Front.Api.Data.ProductStocks;

using IOperationService = Brarovo.Front.Api.V9Preview3.IOperationService;

namespace Brarovo.Front.Api.WebServer.Data
{
    public sealed class ProductStock
    {
        /// <summary>
        /// Null in gives null out. Batches is materialized with ToList, and a null batch becomes a
        /// null entry.
        /// </summary>
        internal static ProductStock ConvertFrom(IProductStock source, IOperationService os, HttpRequestMessage request)
        {
            if (source == null)
                return null;

            return new ProductStock
            {
                Product = Data.Product.GetUrl(source.Product, request),
                Batches = source.Batches.Select(i => ProductBatch.ConvertFrom(i, os, request)).ToList(),
                CookDebt = source.CookDebt
            };
        }

        public System.Uri Product { get; set; }

        public ICollection<ProductBatch> Batches { get; set; }

        public decimal CookDebt { get; set; }
    }
}
