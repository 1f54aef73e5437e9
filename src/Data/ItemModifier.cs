/*
 * Converts a modifier attached to an order item into its id, amount, price, cost and deleted flag,
 * plus the name of the modifier's product and an API link to that product.
 */
using Brarovo.Front.Api.Data.Orders;
using System.Net.Http;

namespace Brarovo.Front.Api.WebServer.Data
{
    public sealed class ItemModifier
    {
        internal static ItemModifier ConvertFrom(IOrderModifierItem source, IOperationService os, HttpRequestMessage request)
        {
            if (source == null)
                return null;

            // Name reads source.Product without a null check, so a modifier passed here must have
            // a product.
            return new ItemModifier
            {
                Id = source.Id,
                Amount = source.Amount,
                Price = source.Price,
                Cost = source.Cost,
                Deleted = source.Deleted,
                Name = source.Product.Name,
                Product = Data.Product.GetUrl(source.Product, request),
                AmountIndependentOfParentAmount = source.AmountIndependentOfParentAmount
            };
        }

        public System.Guid Id { get; set; }
        public decimal Amount { get; set; }
        public decimal Price { get; set; }
        public decimal Cost { get; set; }
        public bool Deleted { get; set; }
        public string Name { get; set; }
        public System.Uri Product { get; set; }
        public bool AmountIndependentOfParentAmount { get; set; }
    }
}
