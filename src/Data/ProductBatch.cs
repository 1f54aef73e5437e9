/*
 * Maps a product stock batch to a web object that holds only its cooking time and amount.
 * ProductStock.ConvertFrom uses it for each batch, and a null batch maps to null.
 */
using System;
using System.Net.Http;

using Brarovo.Front.Api.Data.ProductStocks;

using IOperationService = Brarovo.Front.Api.V9Preview3.IOperationService;

namespace Brarovo.Front.Api.WebServer.Data
{
    public sealed class ProductBatch
    {
        internal static ProductBatch ConvertFrom(IProductBatch source, IOperationService os, HttpRequestMessage request)
        {
            if (source == null)
                return null;

            return new ProductBatch
            {
                CookingTime = source.CookingTime,
                Amount = source.Amount
            };
        }

        public DateTime CookingTime { get; set; }

        public decimal Amount { get; set; }
    }
}
