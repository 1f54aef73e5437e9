/*
 * Maps an assortment child modifier onto a flat web object: the product is reduced to its name
 * plus a link built by Product.GetUrl, and the amount settings are copied unchanged.
 */
using System;
using System.Net.Http;

using Brarovo.Front.Api.Data.Assortment;

using IOperationService = Brarovo.Front.Api.V9Preview3.IOperationService;

namespace Brarovo.Front.Api.WebServer.Data
{
    public sealed class ChildModifier
    {
        /// <summary>
        /// A null source returns null, so GroupModifier can map its item lists without filtering
        /// them first. Otherwise source.Product supplies both Name and the Product link, so that
        /// product is read twice.
        /// </summary>
        internal static ChildModifier ConvertFrom(IChildModifier source, IOperationService os, HttpRequestMessage request)
        {
            if (source == null)
                return null;

            return new ChildModifier
                   {
                       Name = source.Product.Name,
                       Product = Data.Product.GetUrl(source.Product, request),
                       DefaultAmount = source.DefaultAmount,
                       HideIfDefaultAmount = source.HideIfDefaultAmount,
                       MinimumAmount = source.MinimumAmount,
                       MaximumAmount = source.MaximumAmount,
                       AmountIndependentOfParentAmount = source.AmountIndependentOfParentAmount
                   };
        }

        public string Name { get; set; }

        public Uri Product { get; set; }

        public int DefaultAmount { get; set; }

        public bool HideIfDefaultAmount { get; set; }

        public int MinimumAmount { get; set; }

        public int MaximumAmount { get; set; }

        public bool AmountIndependentOfParentAmount { get; set; }
    }
}
