/*
 * Provides read-only GET actions for external data stored against orders, kitchen orders and
 * kitchen order items. Each returns either one value by key or all key/value pairs. Every action
 * passes its ids, key and the request straight to ApiRepository, and the "all" variants wrap the
 * result with AsQueryable.
 */
using System;
using System.Linq;
using System.Web.Http;
using Brarovo.Front.Api.WebServer.Repository;

namespace Brarovo.Front.Api.WebServer.Controller
{
	public sealed class ExternalDataController : ApiController
	{
		[HttpGet]
		public string GetOrderExternalDataById(Guid orderId, string externalDataKey)
		{
			return this.repository.GetOrderExternalData(orderId, externalDataKey, base.Request);
		}

		[HttpGet]
		public IQueryable<System.Collections.Generic.KeyValuePair<string, string>> GetOrderAllExternalData(Guid orderId, bool? isPublicOnly)
		{
			// Convert.ToBoolean turns a missing isPublicOnly into false, so leaving it out behaves
			// the same as passing false.
			return this.repository.GetOrderAllExternalData(orderId, Convert.ToBoolean(isPublicOnly), base.Request).AsQueryable();
		}

		[HttpGet]
		public string GetKitchenOrderExternalDataById(Guid kitchenOrderId, string externalDataKey)
		{
			return this.repository.GetKitchenOrderExternalData(kitchenOrderId, externalDataKey, base.Request);
		}

		[HttpGet]
		public IQueryable<System.Collections.Generic.KeyValuePair<string, string>> GetKitchenOrderAllExternalData(Guid kitchenOrderId, bool? isPublicOnly)
		{
			return this.repository.GetKitchenOrderAllExternalData(kitchenOrderId, Convert.ToBoolean(isPublicOnly), base.Request).AsQueryable();
		}

		/// <summary>
		/// Item-level lookups need both the kitchen order id and the item id, and the repository
		/// receives the two together.
		/// </summary>
		[HttpGet]
		public string GetKitchenOrderItemExternalDataById(Guid kitchenOrderId, Guid kitchenOrderItemId, string externalDataKey)
		{
			return this.repository.GetKitchenOrderItemExternalData(kitchenOrderId, kitchenOrderItemId, externalDataKey, base.Request);
		}

		[HttpGet]
		public IQueryable<System.Collections.Generic.KeyValuePair<string, string>> GetKitchenOrderItemAllExternalData(Guid kitchenOrderId, Guid kitchenOrderItemId, bool? isPublicOnly)
		{
			return this.repository.GetKitchenOrderItemAllExternalData(kitchenOrderId, kitchenOrderItemId, Convert.ToBoolean(isPublicOnly), base.Request).AsQueryable();
		}

		/// <summary>
		/// Web API builds a controller per request, so each request gets its own ApiRepository.
		/// </summary>
		private readonly ApiRepository repository = new ApiRepository();
	}
}
