/*
 * Turns a delivery order into a response object. The related order, client, courier and delivery
 * operator are given as API links from each type's GetUrl helper, the address is expanded inline,
 * and the timing, contact and status fields are copied. The delivery's own link is keyed by its
 * integer Number, not a Guid, through the route with controller deliveries.
 */
using Brarovo.Front.Api.Data.Brd;
using Brarovo.Front.Api.Data.Orders;
using System;
using System.Net.Http;
using System.Web.Http.Routing;

namespace Brarovo.Front.Api.WebServer.Data
{
    public sealed class Delivery
    {
        internal static Delivery ConvertFrom(IDeliveryOrder source, IOperationService os, HttpRequestMessage request)
        {
            if (source == null) return null;

            // Order receives the delivery itself, which compiles because a delivery order is also
            // an order. That link uses the order's Guid id, while Url below uses the Number, so
            // both point at the same record under different controllers. MarketingSource is
            // reduced to its name and is null when there is none.
            return new Delivery
            {
                Order = Data.Order.GetUrl(source, request),
                Client = Data.Client.GetUrl(source.Client, request),
                Number = source.Number,
                Courier = User.GetUrl(source.Courier, request),
                DeliveryOperator = User.GetUrl(source.DeliveryOperator, request),
                Status = source.DeliveryStatus,
                Phone = source.Phone,
                Email = source.Email,
                Comment = source.Comment,
                Address = Data.Address.ConvertFrom(source.Address, os, request),
                CreateTime = source.CreateTime,
                ExpectedDeliverTime = source.ExpectedDeliverTime,
                SendTime = source.SendTime,
                ActualDeliverTime = source.ActualDeliverTime,
                CloseTime = source.CloseTime,
                PredictedCookingCompleteTime = source.PredictedCookingCompleteTime,
                PredictedDeliveryTime = source.PredictedDeliveryTime,
                Duration = source.Duration,
                SplitBetweenPersons = source.SplitBetweenPersons,
                EstimatedGuestsCount = source.EstimatedGuestsCount,
                MarketingSource = source.MarketingSource?.Name,
                Url = GetUrl(source, request)
            };
        }

        /// <summary>
        /// The link key is the integer Number; a null delivery gives a null link.
        /// </summary>
        internal static Uri GetUrl(IDeliveryOrder source, HttpRequestMessage request) =>
            source == null ?
                null :
                GetUrl(source.Number, request);


        /// <summary>
        /// For example, Number 42 fills the route values with controller deliveries and id 42, and
        /// UrlHelper.Link turns them into an absolute link for the named API route.
        /// </summary>
        internal static Uri GetUrl(int id, HttpRequestMessage request)
        {
            var urlHelper = new UrlHelper(request);
            var routeKeysHelper = new RouteHelperWithId { controller = "deliveries", id = id };

            return new Uri(urlHelper.Link(RouteHelper.ApiName, routeKeysHelper));
        }

        public Uri Order { get; set; }
        public Uri Client { get; set; }
        public int Number { get; set; }
        public Uri Courier { get; set; }
        public Uri DeliveryOperator { get; set; }
        public DeliveryStatus Status { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public string Comment { get; set; }
        public Address Address { get; set; }
        public DateTime? CreateTime { get; set; }
        public DateTime ExpectedDeliverTime { get; set; }
        public DateTime? SendTime { get; set; }
        public DateTime? ActualDeliverTime { get; set; }
        public DateTime? CloseTime { get; set; }
        public DateTime? PredictedCookingCompleteTime { get; set; }
        public DateTime? PredictedDeliveryTime { get; set; }
        public TimeSpan? Duration { get; set; }
        public bool SplitBetweenPersons { get; set; }
        public int EstimatedGuestsCount { get; set; }
        public string MarketingSource { get; set; }
        public Uri Url { get; set; }
    }
}
