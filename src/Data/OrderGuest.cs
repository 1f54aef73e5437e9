/*
 * Converts a guest paired with that guest's cooking items into an id, a rank, a name and an item
 * list, each item converted by OrderItem. The pair comes from the guest join in Order, which
 * supplies an empty sequence rather than null for a guest without items.
 */
using Brarovo.Front.Api.Data.Common;
using Brarovo.Front.Api.Data.Orders;
using System;
using System.Linq;
using System.Net.Http;
using System.Collections.Generic;

namespace Brarovo.Front.Api.WebServer.Data
{
    public sealed class OrderGuest
    {
        internal static OrderGuest ConvertFrom(
            Pair<IOrderGuestItem, IEnumerable<IOrderCookingItem>> source,
            IOperationService os, HttpRequestMessage request)
        {
            return new OrderGuest
            {
                Id = source.First.Id,
                Rank = source.First.Rank,
                Name = source.First.Name,

                Items = source.Second
                    .Select(i => OrderItem.ConvertFrom(i, os, request))
                    .ToList()
            };
        }

        public Guid Id { get; set; }
        public int Rank { get; set; }
        public string Name { get; set; }
        public ICollection<OrderItem> Items { get; set; }
    }
}
