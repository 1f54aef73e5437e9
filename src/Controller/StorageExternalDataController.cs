/*
 * Returns the external data string stored for a kitchen order through StorageRepository, or null
 * when GetData finds no record.
 */
using System;
using System.Web.Http;
using Brarovo.Front.Api.WebServer.Repository;

namespace Brarovo.Front.Api.WebServer.Controller
{
	public sealed class StorageExternalDataController : ApiController
	{
		[HttpGet]
		public string GetKitchenOrderExternalDataById(Guid kitchenOrderId)
		{
			return this.repository.GetData(kitchenOrderId)?.ExternalData;
		}

		private readonly StorageRepository repository = new StorageRepository();
	}
}
