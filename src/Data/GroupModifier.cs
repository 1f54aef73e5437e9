/*
 * Maps a group modifier to a web object that names and links its product group. Each member item
 * goes through ChildModifier.ConvertFrom, and the same os and request are passed down to it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

using Brarovo.Front.Api.Data.Assortment;

using IOperationService = Brarovo.Front.Api.V9Preview3.IOperationService;

namespace Brarovo.Front.Api.WebServer.Data
{
    public sealed class GroupModifier
    {
        /// <summary>
        /// Null in gives null out. Items is built with ToList, so the result holds a finished list
        /// rather than a query over source. A null member item becomes a null entry in that list.
        /// </summary>
        internal static GroupModifier ConvertFrom(IGroupModifier source, IOperationService os, HttpRequestMessage request)
        {
            if (source == null)
                return null;

            return new GroupModifier
                   {
                       ProductGroupName = source.ProductGroup.Name,
                       ProductGroup = Data.ProductGroup.GetUrl(source.ProductGroup, request),
                       Items = source.Items.Select(i => ChildModifier.ConvertFrom(i, os, request)).ToList(),
                       MinimumAmount = source.MinimumAmount,
                       MaximumAmount = source.MaximumAmount
                   };
        }

        public string ProductGroupName { get; set; }

        public System.Uri ProductGroup { get; set; }

        public ICollection<ChildModifier> Items { get; set; }

        public int MinimumAmount { get; set; }

        public int MaximumAmount { get; set; }
    }
}
