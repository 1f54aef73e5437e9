/*
 * Holds the external data text stored for one kitchen order, together with its last update time.
 */
namespace Brarovo.Front.Api.WebServer.Data
{
	internal class StorageData
	{
		public System.Guid KitchenOrderId
		{
			get;
			set;
		}

		public string ExternalData
		{
			get;
			set;
		}

		public System.DateTime LastUpdate
		{
			get;
			set;
		}
	}
}
