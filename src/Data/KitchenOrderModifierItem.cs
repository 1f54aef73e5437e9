/*
 * Maps a modifier on a kitchen order item to its web form, both for an item's own modifiers and
 * for those of compound components. Like the item mapping, it carries the product and the kitchen
 * each as a name plus a link. It also copies the same set of nullable processing timestamps, the
 * status and the cooking time as they are, together with the modifier's amount flags.
 */
using System;
using System.Net.Http;

using Brarovo.Front.Api.Data.Kitchen;

using IOperationService = Brarovo.Front.Api.V9Preview3.IOperationService;

namespace Brarovo.Front.Api.WebServer.Data
{
    public sealed class KitchenOrderModifierItem
    {
        /// <summary>
        /// Null input returns null. Product and Kitchen are each read twice: once for the display
        /// name and once for the link, built via Product.GetUrl and Section.GetUrl.
        /// </summary>
        internal static KitchenOrderModifierItem ConvertFrom(IKitchenOrderModifierItem source, IOperationService os, HttpRequestMessage request)
        {
            if (source == null)
                return null;

            return new KitchenOrderModifierItem
                   {
                       Id = source.Id,
                       Amount = source.Amount,
                       AmountIndependentOfParentAmount = source.AmountIndependentOfParentAmount,
                       ProductName = source.Product.Name,
                       Product = Data.Product.GetUrl(source.Product, request),
                       KitchenName = source.Kitchen.Name,
                       Kitchen = Section.GetUrl(source.Kitchen, request),
                       Deleted = source.Deleted,
                       EstimatedCookingBeginTime = source.EstimatedCookingBeginTime,
                       Processing1BeginTime = source.Processing1BeginTime,
                       Processing2BeginTime = source.Processing2BeginTime,
                       Processing3BeginTime = source.Processing3BeginTime,
                       Processing4BeginTime = source.Processing4BeginTime,
                       ProcessingCompleteTime = source.ProcessingCompleteTime,
                       ServeTime = source.ServeTime,
                       ProcessingStatus = source.ProcessingStatus,
                       CookingTime = source.CookingTime,
                       IsSeparate = source.IsSeparate
                   };
        }

        public Guid Id { get; set; }

        public decimal Amount { get; set; }

        public bool AmountIndependentOfParentAmount { get; set; }

        public string ProductName { get; set; }

        public Uri Product { get; set; }

        public string KitchenName { get; set; }

        public Uri Kitchen { get; set; }

        public bool Deleted { get; set; }

        /// <summary>
        /// Nullable, so a missing source value stays null rather than becoming a default DateTime.
        /// The same holds for the processing, completion and serve times below.
        /// </summary>
        public DateTime? EstimatedCookingBeginTime { get; set; }

        public DateTime? Processing1BeginTime { get; set; }

        public DateTime? Processing2BeginTime { get; set; }

        public DateTime? Processing3BeginTime { get; set; }

        public DateTime? Processing4BeginTime { get; set; }

        public DateTime? ProcessingCompleteTime { get; set; }

        public DateTime? ServeTime { get; set; }

        public KitchenOrderItemProcessingStatus ProcessingStatus { get; set; }

        public TimeSpan? CookingTime { get; set; }

        public bool IsSeparate { get; set; }
    }
}
