/*
 * Converts an assortment product into the web product, copying its texts, price, type and flags
 * and flattening FoodValue into four separate decimal fields. The category and parent group are
 * linked rather than embedded. Simple and group modifiers are converted through SimpleModifier and
 * GroupModifier, which call back into Product.GetUrl for each modifier product. The GetUrl
 * overloads are the shared way other converters link to a product, and they key the link by the
 * product's Number string, not its Guid Id.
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
    public sealed class Product
    {
        internal static Product ConvertFrom(IProduct source, IOperationService os, HttpRequestMessage request)
        {
            if (source == null)
                return null;

            // TryGetParent is called twice, once for the name and once for the link. A product
            // with no parent gets null for both, since ?. and ProductGroup.GetUrl each turn null
            // into null. Both modifier lists are materialized with ToList.
            return new Product
                   {
                       Id = source.Id,
                       Name = source.Name,
                       FullName = source.FullName,
                       Description = source.Description,
                       ForeignName = source.ForeignName,
                       DescriptionForeign = source.DescriptionForeign,
                       KitchenName = source.KitchenName,
                       FoodValueFat = source.FoodValue.Fat,
                       FoodValueProtein = source.FoodValue.Protein,
                       FoodValueCarbohydrate = source.FoodValue.Carbohydrate,
                       FoodValueCaloricity = source.FoodValue.Caloricity,
                       Price = source.Price,
                       Type = source.Type,
                       Category = ProductCategory.GetUrl(source.Category, request),
                       IsActive = source.IsActive,
                       MenuIndex = source.MenuIndex,
                       Number = source.Number,
                       ExpirationTime = source.ExpirationTime,
                       ParentGroupName = source.TryGetParent()?.Name,
                       ParentGroup = ProductGroup.GetUrl(source.TryGetParent(), request),
                       SimpleModifiers = source.GetSimpleModifiers(null).Select(i => SimpleModifier.ConvertFrom(i, os, request)).ToList(),
                       GroupModifiers = source.GetGroupModifiers(null).Select(i => GroupModifier.ConvertFrom(i, os, request)).ToList(),
                       Url = GetUrl(source, request)
                   };
        }

        /// <summary>
        /// A null product gives a null link, so callers can pass a possibly null product without
        /// checking it themselves.
        /// </summary>
        internal static Uri GetUrl(IProduct source, HttpRequestMessage request)
        {
            if (source == null)
                return null;

            return GetUrl(source.Number, request);
        }

        /// <summary>
        /// Builds the link on the shared API route with controller products. The id here is the
        /// Number value passed in by the overload above.
        /// </summary>
        internal static Uri GetUrl(string id, HttpRequestMessage request)
        {
            var helper = new UrlHelper(request);
            var routeValueDictionary = new RouteHelperWithId { controller = "products", id = id };
            string link = helper.Link(RouteHelper.ApiName, routeValueDictionary);

            return new Uri(link);
        }

        public Guid Id { get; set; }

        public string Name { get; set; }

        public string FullName { get; set; }

        public string Description { get; set; }

        public string ForeignName { get; set; }

        public string DescriptionForeign { get; set; }

        public string KitchenName { get; set; }

        public decimal FoodValueFat { get; set; }

        public decimal FoodValueProtein { get; set; }

        public decimal FoodValueCarbohydrate { get; set; }

        public decimal FoodValueCaloricity { get; set; }

        public decimal Price { get; set; }

        public ProductType Type { get; set; }

        public Uri Category { get; set; }

        public bool IsActive { get; set; }

        public int MenuIndex { get; set; }

        public string Number { get; set; }

        public TimeSpan? ExpirationTime { get; set; }

        public string ParentGroupName { get; set; }

        public Uri ParentGroup { get; set; }

        public ICollection<SimpleModifier> SimpleModifiers { get; set; }

        public ICollection<GroupModifier> GroupModifiers { get; set; }

        public Uri Url { get; set; }
    }
}
