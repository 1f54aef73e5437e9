/*
 * Maps a product group to a web object that describes the group tree only through links. Its
 * parent, each child product and each child group become URLs instead of nested objects, so
 * converting a group does not recurse into its children. Group links are keyed by Guid Id, while
 * child product links come from Product.GetUrl and therefore use the product Number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web.Http.Routing;

using Brarovo.Front.Api.Data.Assortment;
using Brarovo.Front.Api.Data.Common;

using IOperationService = Brarovo.Front.Api.V9Preview3.IOperationService;

namespace Brarovo.Front.Api.WebServer.Data
{
    public sealed class ProductGroup
    {
        internal static ProductGroup ConvertFrom(IProductGroup source, IOperationService os, HttpRequestMessage request)
        {
            if (source == null)
                return null;

            // A root group has no parent, and GetUrl turns the null from TryGetParent into a null
            // ParentGroup. The Products and ProductGroups lists are materialized with ToList, so
            // they hold finished URLs rather than deferred queries over the source.
            return new ProductGroup
                   {
                       Id = source.Id,
                       Name = source.Name,
                       ParentGroup = GetUrl(source.TryGetParent(), request),
                       Products = source.GetChildProducts().Select(p => Product.GetUrl(p, request)).ToList(),
                       ProductGroups = source.GetChildGroups().Select(p => GetUrl(p, request)).ToList(),
                       Url = GetUrl(source, request)
                   };
        }

        internal static Uri GetUrl(IProductGroup source, HttpRequestMessage request)
        {
            if (source == null)
                return null;

            return GetUrl(source.Id, request);
        }

        internal static Uri GetUrl(Guid id, HttpRequestMessage request)
        {
            var helper = new UrlHelper(request);
            var routeValueDictionary = new RouteHelperWithId { controller = "productgroups", id = id };
            string link = helper.Link(RouteHelper.ApiName, routeValueDictionary);

            return new Uri(link);
        }

        public Guid Id { get; set; }

        public string Name { get; set; }

        public Uri ParentGroup { get; set; }

        public ICollection<Uri> Products { get; set; }

        public ICollection<Uri> ProductGroups { get; set; }

        public Uri Url { get; set; }
    }
}
