/*
 * Maps the core OrderServiceTypes enum to the web-layer enum of the same name. The three known
 * values are mapped by name, and any other value is cast through by its underlying number.
 */
using Brarovo.Front.Api.Data.Organization;

namespace Brarovo.Front.Api.WebServer.Data
{
	internal static class OrderServiceTypesExtensions
	{
		public static OrderServiceTypes ConvertToWeb(this Brarovo.Front.Api.Data.Organization.OrderServiceTypes source)
		{
			switch (source)
			{
			case Brarovo.Front.Api.Data.Organization.OrderServiceTypes.Common:
				return OrderServiceTypes.Common;
			case Brarovo.Front.Api.Data.Organization.OrderServiceTypes.DeliveryByCourier:
				return OrderServiceTypes.DeliveryByCourier;
			case Brarovo.Front.Api.Data.Organization.OrderServiceTypes.DeliveryByClient:
				return OrderServiceTypes.DeliveryByClient;
			default:
				return (OrderServiceTypes)source;
			}
		}
	}
}
