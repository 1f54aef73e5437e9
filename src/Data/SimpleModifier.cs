/*
 * Maps a simple modifier to its product name and link plus its default, minimum and maximum
 * amounts. Product.ConvertFrom uses it for each entry of SimpleModifiers. It carries the same
 * amount fields as ChildModifier but has no HideIfDefaultAmount flag.
 */
using System;
using System.Net.Http;

using Brarovo.Front.Api.Data.Assortment;

using IOperationService = Brarovo.Front.Api.V9Preview3.IOperationService;

namespace Brarovo.Front.Api.WebServer.Data
{
    public sealed class SimpleModifier
    {
        /// <summary>
        /// Null input yields null. Otherwise source.Product supplies both Name and the link from
        /// Product.GetUrl.
        /// </summary>
        internal static SimpleModifier ConvertFrom(ISimpleModifier source, IOperationService os, HttpRequestMessage request)
        {
            if (source == null)
                return null;

            return new SimpleModifier
                   {
                       Name = source.Product.Name,
                       Product = Data.Product.GetUrl(source.Product, request),
                       MinimumAmount = source.MinimumAmount,
                       MaximumAmount = source.MaximumAmount,
                       DefaultAmount = source.DefaultAmount,
                       AmountIndependentOfParentAmount = source.AmountIndependentOfParentAmount
                   };
        }

        public string Name { get; set; }

        public Uri Product { get; set; }

        public int MinimumAmount { get; set; }

        public int MaximumAmount { get; set; }

        public int DefaultAmount { get; set; }

        public bool AmountIndependentOfParentAmount { get; set; }
    }
}
