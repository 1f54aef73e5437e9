/*
 * Turns a source address into a serializable object of plain strings. Region and street become
 * their names, the city is read through the street, and house, flat and the other fields are
 * copied unchanged.
 */
using Brarovo.Front.Api.Data.Brd;
using System.Net.Http;

namespace Brarovo.Front.Api.WebServer.Data
{
    public sealed class Address
    {
        internal static Address ConvertFrom(IAddress source, IOperationService os, HttpRequestMessage request)
        {
            if (source == null) return null;
            return new Address
            {
                Region = source.Region?.Name,
                Street = source.Street?.Name,
                City = source.Street?.City?.Name,
                House = source.House,
                Building = source.Building,
                Flat = source.Flat,
                Entrance = source.Entrance,
                Floor = source.Floor,
                Doorphone = source.Doorphone,
                ExternalCartographyId = source.ExternalCartographyId,
                AdditionalInfo = source.AdditionalInfo
            };
        }

        public string Region { get; set; }
        public string Street { get; set; }
        public string City { get; set; }
        public string House { get; set; }
        public string Building { get; set; }
        public string Flat { get; set; }
        public string Entrance { get; set; }
        public string Floor { get; set; }
        public string Doorphone { get; set; }
        public string ExternalCartographyId { get; set; }
        public string AdditionalInfo { get; set; }
    }
}
