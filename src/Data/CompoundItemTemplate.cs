/*
 * Converts a compound item template into its name, its product-combining flag and the name of its
 * scale; a null template gives null, and a template without a scale gives a null Scale.
 */
using Brarovo.Front.Api.Data.Assortment;
using System.Net.Http;

namespace Brarovo.Front.Api.WebServer.Data
{
    public sealed class CompoundItemTemplate
    {
        internal static CompoundItemTemplate ConvertFrom(ICompoundItemTemplate source, IOperationService os, HttpRequestMessage request)
        {
            if (source == null)
                return null;

            return new CompoundItemTemplate
            {
                Name = source.Name,
                AllowProductsCombining = source.AllowProductsCombining,
                Scale = source.Scale?.Name
            };
        }


        public string Name { get; set; }
        public bool AllowProductsCombining { get; set; }
        public string Scale { get; set; }
    }
}
