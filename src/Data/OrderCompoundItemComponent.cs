/*
 * Describes one component of a compound order item: its product becomes an API link, price and
 * cost are copied, and each modifier is converted through ItemModifier.
 */
using Brarovo.Front.Api.Data.Orders;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

namespace Brarovo.Front.Api.WebServer.Data
{
    public sealed class OrderCompoundItemComponent
    {
        internal static OrderCompoundItemComponent ConvertFrom(IOrderCompoundItemComponent source, IOperationService os, HttpRequestMessage request)
        {
            // A null component yields null, which is what OrderItem stores for its primary and
            // secondary components.
            if (source == null)
                return null;

            return new OrderCompoundItemComponent
            {
                Product = Data.Product.GetUrl(source.Product, request),
                Price = source.Price,
                Cost = source.Cost,
                Modifiers = source.Modifiers.Select(i => ItemModifier.ConvertFrom(i, os, request)).ToList()
            };
        }

        public Uri Product { get; set; }
        public decimal Price { get; set; }
        public decimal Cost { get; set; }
        public ICollection<ItemModifier> Modifiers { get; set; }
    }
}
