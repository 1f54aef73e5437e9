/*
 * Reduces a product size to its name and kitchen name, returning null for a null size so that
 * OrderItem.Size stays null.
 */
using Brarovo.Front.Api.Data.Assortment;
using System.Net.Http;

namespace Brarovo.Front.Api.WebServer.Data
{
    public sealed class Size
    {
        internal static Size ConvertFrom(IProductSize source, IOperationService os, HttpRequestMessage request)
        {
            if (source == null)
                return null;

            return new Size
            {
                Name = source.Name,
                KitchenName = source.KitchenName
            };
        }

        public string Name { get; set; }
        public string KitchenName { get; set; }
    }
}
