/*
 * Builds the API view of an order. Totals, times and staff names are copied, while staff, the
 * table, the delivery and the order itself become links. The order's cooking items are grouped per
 * guest into nested OrderGuest objects, which convert each item in turn. Customers are looked up
 * by id through the operation service. The self link uses the route with controller orders, keyed
 * by the Guid id.
 */
using Brarovo.Front.Api.Data.Common;
using Brarovo.Front.Api.Data.Orders;
using Brarovo.Front.Api.WebServer.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web.Http.Routing;

namespace Brarovo.Front.Api.WebServer.Data
{
    public sealed class Order
    {
        internal static Order ConvertFrom(IOrder source, IOperationService os, HttpRequestMessage request)
        {
            if (source == null)
                return null;

            // Guests come from a left outer join: each guest of the order is paired with the group
            // of cooking items whose Guest is that guest. A guest with no such items gets an empty
            // sequence instead of a missing group, so it still appears with an empty item list.
            // Items that are not cooking items are dropped by OfType before grouping.
            return new Order
            {
                Id = source.Id,
                Number = source.Number,
                Status = source.Status,
                FullSum = source.FullSum,
                ResultSum = source.ResultSum,
                OriginName = source.OriginName,
                ExternalNumber = source.ExternalNumber,
                IsBanquetOrder = source.IsBanquetOrder,

                OpenTime = source.OpenTime,
                BillTime = source.BillTime,

                ProcessedPaymentsSum = source.ProcessedPaymentsSum,
                WaiterName = source.Waiter?.Name,
                CashierName = source.Cashier?.Name,
                TableNum = source.Tables.First().Number,

                Waiter = User.GetUrl(source.Waiter, request),
                Cashier = User.GetUrl(source.Cashier, request),
                Table = Data.Table.GetUrl(source.Tables.First(), request),
                TabName = source.TabName,
                Guests = source.Guests
                .LeftOuterJoin(
                    source.Items.OfType<IOrderCookingItem>().GroupBy(p => p.Guest),
                    guest => guest,
                    group => group.Key,
                    (p) => Tuples.Pair(p.First, !p.Second.HasValue ? Enumerable.Empty<IOrderCookingItem>() : (IEnumerable<IOrderCookingItem>)p.Second.Value))
                .Select(p => OrderGuest.ConvertFrom(p, os, request))
                .ToList(),

                IsDeliveryOrder = source is IDeliveryOrder,
                Customers = source.CustomerIds.Select(x => Client.ConvertFrom(os.TryGetClientById(x), os, request)).ToList(),
                Delivery = source is IDeliveryOrder ? Data.Delivery.GetUrl((IDeliveryOrder)source, request) : null,

                OrderType = source.OrderType?.Name,
                OrderServiceType = source.OrderType?.OrderServiceType.ConvertToWeb() ?? OrderServiceTypes.Common,

                Url = GetUrl(source, request)
            };
        }

        internal static Uri GetUrl(IOrder source, HttpRequestMessage request) =>
            source == null ?
                null :
                GetUrl(source.Id, request);

        internal static Uri GetUrl(Guid id, HttpRequestMessage request)
        {
            var urlHelper = new UrlHelper(request);
            var routeKeysHelper = new RouteHelperWithId { controller = "orders", id = id };

            return new Uri(urlHelper.Link(RouteHelper.ApiName, routeKeysHelper));
        }

        public Guid Id { get; set; }
        public int Number { get; set; }
        public OrderStatus Status { get; set; }
        public decimal FullSum { get; set; }
        public decimal ResultSum { get; set; }
        public string OriginName { get; set; }
        public string ExternalNumber { get; set; }
        public bool IsBanquetOrder { get; set; }
        public DateTime OpenTime { get; set; }
        public DateTime? BillTime { get; set; }
        public decimal ProcessedPaymentsSum { get; set; }
        public string WaiterName { get; set; }
        public string CashierName { get; set; }
        /// <summary>
        /// Only the first of the order's tables is used, here and for Table. First throws when the
        /// list is empty, so an order converted here must have at least one table.
        /// </summary>
        public int TableNum { get; set; }
        public Uri Waiter { get; set; }
        public Uri Cashier { get; set; }
        public Uri Table { get; set; }
        public string TabName { get; set; }
        public ICollection<OrderGuest> Guests { get; set; }
        /// <summary>
        /// True for delivery orders; only then is Delivery set to the delivery's link, otherwise it
        /// stays null.
        /// </summary>
        public bool IsDeliveryOrder { get; set; }
        /// <summary>
        /// Each customer id is resolved with TryGetClientById; an id that resolves to null becomes
        /// a null entry, since Client.ConvertFrom returns null for null input.
        /// </summary>
        public ICollection<Client> Customers { get; set; }
        public Uri Delivery { get; set; }
        public string OrderType { get; set; }
        /// <summary>
        /// Falls back to Common when the order has no order type.
        /// </summary>
        public OrderServiceTypes OrderServiceType { get; set; }
        public Uri Url { get; set; }
    }

}
