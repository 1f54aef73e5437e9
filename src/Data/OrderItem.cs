/*
 * Converts one cooking item of an order into its API form. Price, cost, name, product, modifiers,
 * components and template come from helper methods on the item rather than its properties, so
 * plain and compound items go through the same code. Compound-only parts become null when their
 * helper returns null. Size, modifiers, components and template are each converted by their own
 * class.
 */
using Brarovo.Front.Api.Data.Common;
using Brarovo.Front.Api.Data.Orders;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

namespace Brarovo.Front.Api.WebServer.Data
{
    public sealed class OrderItem
    {
        internal static OrderItem ConvertFrom(IOrderCookingItem source, IOperationService os, HttpRequestMessage request)
        {
            if (source == null)
                return null;

            // A comment is reported only if it exists and is not marked deleted; otherwise Comment
            // is null, so deleted comments never appear in the output.
            return new OrderItem
            {
                Id = source.Id,
                Amount = source.Amount,
                Price = source.GetPrice(),
                Cost = source.GetCost(),
                Deleted = source.Deleted,
                PrintTime = source.PrintTime,
                CookingStartTime = source.CookingStartTime,
                CookingFinishTime = source.CookingFinishTime,
                CookingTime = source.CookingTime,
                Size = Size.ConvertFrom(source.Size, os, request),
                ServeTime = source.ServeTime,

                Name = source.GetName(),
                Product = Data.Product.GetUrl(source.GetProduct(), request),
                Comment = source.Comment == null || source.Comment.Deleted ? null : source.Comment.Comment,
                Status = source.Status,
                Course = source.Course,
                Modifiers = source.GetAssignedModifiers().Select(i => ItemModifier.ConvertFrom(i, os, request)).ToList(),
                IsCompound = source is IOrderCompoundItem,
                PrimaryComponent = OrderCompoundItemComponent.ConvertFrom(source.GetPrimaryComponent(), os, request),
                SecondaryComponent = OrderCompoundItemComponent.ConvertFrom(source.GetSecondaryComponent(), os, request),
                Template = CompoundItemTemplate.ConvertFrom(source.GetTemplate(), os, request)
            };
        }

        public Guid Id { get; set; }
        public decimal Amount { get; set; }
        /// <summary>
        /// Read through GetPrice and GetCost, whereas ItemModifier and OrderCompoundItemComponent
        /// copy their Price and Cost properties directly.
        /// </summary>
        public decimal Price { get; set; }
        public decimal Cost { get; set; }
        public bool Deleted { get; set; }
        public DateTime? PrintTime { get; set; }
        public DateTime? CookingStartTime { get; set; }
        public DateTime? CookingFinishTime { get; set; }
        public TimeSpan? CookingTime { get; set; }
        public Size Size { get; set; }
        public DateTime? ServeTime { get; set; }
        public string Name { get; set; }
        public Uri Product { get; set; }
        public string Comment { get; set; }
        public OrderItemStatus Status { get; set; }
        public OrderItemCourse Course { get; set; }
        public ICollection<ItemModifier> Modifiers { get; set; }
        /// <summary>
        /// Set by testing whether the item is an IOrderCompoundItem, not by whether
        /// PrimaryComponent came back non-null.
        /// </summary>
        public bool IsCompound { get; set; }
        public OrderCompoundItemComponent PrimaryComponent { get; set; }
        public OrderCompoundItemComponent SecondaryComponent { get; set; }
        public CompoundItemTemplate Template { get; set; }
    }
}
