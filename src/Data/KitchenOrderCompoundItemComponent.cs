/*
 * Maps one component of a compound kitchen item to a product link, an amount and its converted
 * modifiers. KitchenOrderItemProduct calls it for both the primary and the secondary component.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

using Brarovo.Front.Api.Data.Kitchen;

using IOperationService = Brarovo.Front.Api.V9Preview3.IOperationService;

namespace Brarovo.Front.Api.WebServer.Data
{
    public sealed class KitchenOrderCompoundItemComponent
    {
        /// <summary>
        /// A null source returns null. This is how an item without that component ends up with a
        /// null PrimaryComponent or SecondaryComponent.
        /// </summary>
        internal static KitchenOrderCompoundItemComponent ConvertFrom(IKitchenOrderCompoundItemComponent source, IOperationService os, HttpRequestMessage request)
        {
            if (source == null)
                return null;

            return new KitchenOrderCompoundItemComponent
                   {
                       Product = Data.Product.GetUrl(source.Product, request),
                       Amount = source.Amount,
                       Modifiers = source.Modifiers.Select(i => KitchenOrderModifierItem.ConvertFrom(i, os, request)).ToList()
                   };
        }

        public System.Uri Product { get; set; }

        public decimal Amount { get; set; }

        public ICollection<KitchenOrderModifierItem> Modifiers { get; set; }
    }
}
