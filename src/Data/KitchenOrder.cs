/*
 * Converts a kitchen order into its web representation, pairing display values such as the waiter
 * name and table number with links to the waiter, the table, the base order and the order itself.
 * Each cooking item goes through KitchenOrderItemProduct.ConvertFrom, which in turn converts
 * modifiers and compound components, so one call maps the whole order tree. The two GetUrl
 * overloads build the order's own link, keyed by its Number rather than its Guid Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web.Http.Routing;

using Brarovo.Front.Api.Data.Common;
using Brarovo.Front.Api.Data.Kitchen;

using IOperationService = Brarovo.Front.Api.V9Preview3.IOperationService;

namespace Brarovo.Front.Api.WebServer.Data
{
    public sealed class KitchenOrder
    {
        internal static KitchenOrder ConvertFrom(IKitchenOrder source, IOperationService os, HttpRequestMessage request)
        {
            if (source == null)
                return null;

            // Waiter is read with ?., and User.GetUrl returns null for a null user, so an order
            // with no waiter yields a null WaiterName and a null Waiter. Table, by contrast, is
            // read directly. With no OrderType, the OrderType field is null and OrderServiceType
            // falls back to None through ??. IsDeliverySelfService is then false, because a null
            // never equals the enum value.
            return new KitchenOrder
                   {
                       Id = source.Id,
                       Number = source.Number,
                       WaiterName = source.Waiter?.Name,
                       TableNum = source.Table.Number,
                       Waiter = User.GetUrl(source.Waiter, request),
                       Table = Data.Table.GetUrl(source.Table, request),
                       Items = source.Items.Select(i => KitchenOrderItemProduct.ConvertFrom(i, os, request)).ToList(),
                       BaseOrder = Order.GetUrl(source.BaseOrderId, request),
                       OrderType = source.OrderType?.Name,
                       OrderServiceType = source.OrderType?.OrderServiceType.ConvertToWeb() ?? OrderServiceTypes.None,
                       IsDeliverySelfService = source.OrderType?.OrderServiceType == Brarovo.Front.Api.Data.Organization.OrderServiceTypes.DeliverySelfService,
                       OriginName = source.OriginName,
                       ExternalNumber = source.ExternalNumber,
                       Url = GetUrl(source, request)
                   };
        }

        internal static Uri GetUrl(IKitchenOrder source, HttpRequestMessage request)
        {
            if (source == null)
                return null;

            return GetUrl(source.Number, request);
        }

        /// <summary>
        /// Asks UrlHelper for a link on the shared API route, with controller kitchenorders and the
        /// given number as id.
        /// </summary>
        internal static Uri GetUrl(int id, HttpRequestMessage request)
        {
            var helper = new UrlHelper(request);
            var routeValueDictionary = new RouteHelperWithId { controller = "kitchenorders", id = id };
            string link = helper.Link(RouteHelper.ApiName, routeValueDictionary);

            return new Uri(link);
        }

        public Guid Id { get; set; }

        public int Number { get; set; }

        public string WaiterName { get; set; }

        public int TableNum { get; set; }

        public Uri Waiter { get; set; }

        public Uri Table { get; set; }

        public ICollection<KitchenOrderItemProduct> Items { get; set; }

        public Uri BaseOrder { get; set; }

        public string OrderType { get; set; }

        public OrderServiceTypes OrderServiceType { get; set; }

        public bool IsDeliverySelfService { get; set; }

        public string OriginName { get; set; }

        public string ExternalNumber { get; set; }

        public Uri Url { get; set; }
    }
}
