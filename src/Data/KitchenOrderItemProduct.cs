/*
 * Converts one cooking item of a kitchen order into its web form, the per-item element of
 * KitchenOrder.Items. Plain and compound items share one shape: amount, name, product, modifiers
 * and components are read through accessor methods on the source, and IsCompound records which
 * kind the item was. Kitchen timing fields, from print time through the processing stages to
 * serving, are copied as they are. Size, modifiers, components and template are each delegated to
 * their own converter, with the same os and request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

using Brarovo.Front.Api.Data.Common;
using Brarovo.Front.Api.Data.Kitchen;
using Brarovo.Front.Api.Data.Orders;

using IOperationService = Brarovo.Front.Api.V9Preview3.IOperationService;

namespace Brarovo.Front.Api.WebServer.Data
{
    public sealed class KitchenOrderItemProduct
    {
        /// <summary>
        /// Returns null for a null source, so KitchenOrder can map its item lists without filtering
        /// them first.
        /// </summary>
        internal static KitchenOrderItemProduct ConvertFrom(IKitchenOrderCookingItem source, IOperationService os, HttpRequestMessage request)
        {
            if (source == null)
                return null;

            // Comment is exposed only when a comment exists and is not marked deleted; for
            // example, a deleted comment that still has text gives null. Modifiers is materialized
            // with ToList, and a null element maps to a null entry.
            return new KitchenOrderItemProduct
                   {
                       Id = source.Id,
                       Amount = source.GetAmount(),
                       ProductName = source.GetName(),
                       Product = Data.Product.GetUrl(source.GetProduct(), request),
                       KitchenName = source.Kitchen.Name,
                       Kitchen = Section.GetUrl(source.Kitchen, request),
                       Deleted = source.Deleted,
                       Course = source.Course,
                       ServeGroupNumber = source.ServeGroupNumber,
                       IsCookingStarted = source.IsCookingStarted,
                       PrintTime = source.PrintTime,
                       EstimatedCookingBeginTime = source.EstimatedCookingBeginTime,
                       Processing1BeginTime = source.Processing1BeginTime,
                       Processing2BeginTime = source.Processing2BeginTime,
                       Processing3BeginTime = source.Processing3BeginTime,
                       Processing4BeginTime = source.Processing4BeginTime,
                       ProcessingCompleteTime = source.ProcessingCompleteTime,
                       ServeTime = source.ServeTime,
                       ProcessingStatus = source.ProcessingStatus,
                       CookingTime = source.CookingTime,
                       Size = Data.Size.ConvertFrom(source.Size, os, request),
                       Comment = source.Comment == null || source.Comment.Deleted ? null : source.Comment.Comment,
                       Modifiers = source.GetModifiers().Select(i => KitchenOrderModifierItem.ConvertFrom(i, os, request)).ToList(),
                       IsCompound = source is IKitchenOrderCompoundItem,
                       PrimaryComponent = KitchenOrderCompoundItemComponent.ConvertFrom(source.GetPrimaryComponent(), os, request),
                       SecondaryComponent = KitchenOrderCompoundItemComponent.ConvertFrom(source.GetSecondaryComponent(), os, request),
                       Template = CompoundItemTemplate.ConvertFrom(source.GetTemplate(), os, request)
                   };
        }

        public Guid Id { get; set; }

        public decimal Amount { get; set; }

        public string ProductName { get; set; }

        public Uri Product { get; set; }

        public string KitchenName { get; set; }

        public Uri Kitchen { get; set; }

        public bool Deleted { get; set; }

        public OrderItemCourse Course { get; set; }

        public int ServeGroupNumber { get; set; }

        public bool IsCookingStarted { get; set; }

        /// <summary>
        /// Unlike the later timestamps, PrintTime is not nullable, so every mapped item carries
        /// one.
        /// </summary>
        public DateTime PrintTime { get; set; }

        public DateTime? EstimatedCookingBeginTime { get; set; }

        public DateTime? Processing1BeginTime { get; set; }

        public DateTime? Processing2BeginTime { get; set; }

        public DateTime? Processing3BeginTime { get; set; }

        public DateTime? Processing4BeginTime { get; set; }

        public DateTime? ProcessingCompleteTime { get; set; }

        public DateTime? ServeTime { get; set; }

        public KitchenOrderItemProcessingStatus ProcessingStatus { get; set; }

        public TimeSpan? CookingTime { get; set; }

        public Size Size { get; set; }

        public string Comment { get; set; }

        public ICollection<KitchenOrderModifierItem> Modifiers { get; set; }

        // compound item

        public bool IsCompound { get; set; }

        /// <summary>
        /// Null when the source yields no primary component, because
        /// KitchenOrderCompoundItemComponent.ConvertFrom returns null for null. SecondaryComponent
        /// behaves the same way.
        /// </summary>
        public KitchenOrderCompoundItemComponent PrimaryComponent { get; set; }

        public KitchenOrderCompoundItemComponent SecondaryComponent { get; set; }

        public CompoundItemTemplate Template { get; set; }
    }
}
