// Stand-in for the front's plug-in API: the terminal's data as the plug-in reads it, with only the
// members that the plug-in calls.
using System;
using System.Collections.Generic;
using Brarovo.Front.Api.Data.Assortment;
using Brarovo.Front.Api.Data.Brd;
using Brarovo.Front.Api.Data.Common;
using Brarovo.Front.Api.Data.Kitchen;
using Brarovo.Front.Api.Data.Orders;
using Brarovo.Front.Api.Data.Organization.Sections;
using Brarovo.Front.Api.Data.ProductStocks;
using Brarovo.Front.Api.Data.Security;

namespace Brarovo.Front.Api
{
	public interface IOperationService
	{
		IClient TryGetClientById(Guid id);
		IReadOnlyList<IClient> GetClients();
		IReadOnlyList<IOrder> GetOrders();
		IReadOnlyList<IProduct> GetProducts();
		IReadOnlyList<IProductGroup> GetProductGroups();
		IReadOnlyList<IProductCategory> GetProductCategories();
		IReadOnlyList<IRestaurantSection> GetRestaurantSections();
		IReadOnlyList<IUser> GetUsers();
	}
}

namespace Brarovo.Front.Api.V9Preview3
{
	public interface IOperationService : Api.IOperationService
	{
		IReadOnlyList<IKitchenOrder> GetKitchenOrders();
		IReadOnlyList<IProductStocksList> GetProductStocksLists();

		/// <summary>
		/// The value kept under <paramref name="key"/> on an order, kitchen order or kitchen order
		/// item; null when there is none.
		/// </summary>
		string TryGetExternalData(Guid entityId, string key);

		/// <summary>
		/// Every key and value kept on an order, kitchen order or kitchen order item.
		/// </summary>
		IReadOnlyDictionary<string, string> GetAllExternalData(Guid entityId, bool isPublicOnly);

		/// <summary>
		/// Messages that other plug-ins send under <paramref name="sourceName"/>.
		/// </summary>
		IObservable<string> GetExternalNotificationSubscription(string sourceName);
	}
}

namespace Brarovo.Front.Api.Data.Common
{
	public interface IOrderType
	{
		string Name { get; }
		Organization.OrderServiceTypes OrderServiceType { get; }
	}

	public interface IItemComment
	{
		string Comment { get; }
		bool Deleted { get; }
	}

	public enum OrderItemCourse
	{
		Vip,
		Main,
		Second,
		Third,
		Fourth
	}
}

namespace Brarovo.Front.Api.Data.Organization
{
	public enum OrderServiceTypes
	{
		Common,
		DeliveryByCourier,
		DeliveryByClient,
		DeliverySelfService
	}
}

namespace Brarovo.Front.Api.Data.Organization.Sections
{
	public interface IRestaurantSection
	{
		Guid Id { get; }
		string Name { get; }
		IReadOnlyList<ITable> Tables { get; }

		/// <summary>
		/// The product groups on this section's quick menu.
		/// </summary>
		IReadOnlyList<IProductGroup> QuickMenu { get; }
	}

	public interface ITable
	{
		Guid Id { get; }
		int Number { get; }
	}
}

namespace Brarovo.Front.Api.Data.Security
{
	public interface IUser
	{
		Guid Id { get; }
		string Name { get; }
		bool IsSessionOpen { get; }
		string CellPhone { get; }
	}
}

namespace Brarovo.Front.Api.Data.Brd
{
	public interface IClient
	{
		Guid Id { get; }
		string Name { get; }
		string Surname { get; }
	}

	public interface INamed
	{
		string Name { get; }
	}

	public interface IStreet : INamed
	{
		INamed City { get; }
	}

	public interface IAddress
	{
		INamed Region { get; }
		IStreet Street { get; }
		string House { get; }
		string Building { get; }
		string Flat { get; }
		string Entrance { get; }
		string Floor { get; }
		string Doorphone { get; }
		string ExternalCartographyId { get; }
		string AdditionalInfo { get; }
	}

	public enum DeliveryStatus
	{
		Unconfirmed,
		New,
		Waiting,
		OnWay,
		Delivered,
		Closed,
		Cancelled
	}
}

namespace Brarovo.Front.Api.Data.Orders
{
	public enum OrderStatus
	{
		New,
		Bill,
		Closed,
		Deleted
	}

	public enum OrderItemStatus
	{
		Added,
		PrintedNotCooking,
		CookingStarted,
		CookingCompleted,
		Served
	}

	public interface IOrder
	{
		Guid Id { get; }
		int Number { get; }
		OrderStatus Status { get; }
		decimal FullSum { get; }
		decimal ResultSum { get; }
		string OriginName { get; }
		string ExternalNumber { get; }
		bool IsBanquetOrder { get; }
		DateTime OpenTime { get; }
		DateTime? BillTime { get; }
		decimal ProcessedPaymentsSum { get; }
		IUser Waiter { get; }
		IUser Cashier { get; }
		IReadOnlyList<ITable> Tables { get; }
		string TabName { get; }
		IReadOnlyList<IOrderGuestItem> Guests { get; }
		IReadOnlyList<IOrderCookingItem> Items { get; }
		IReadOnlyList<Guid> CustomerIds { get; }
		IOrderType OrderType { get; }
	}

	public interface IDeliveryOrder : IOrder
	{
		IClient Client { get; }
		IUser Courier { get; }
		IUser DeliveryOperator { get; }
		DeliveryStatus DeliveryStatus { get; }
		string Phone { get; }
		string Email { get; }
		string Comment { get; }
		IAddress Address { get; }
		DateTime? CreateTime { get; }
		DateTime ExpectedDeliverTime { get; }
		DateTime? SendTime { get; }
		DateTime? ActualDeliverTime { get; }
		DateTime? CloseTime { get; }
		DateTime? PredictedCookingCompleteTime { get; }
		DateTime? PredictedDeliveryTime { get; }
		TimeSpan? Duration { get; }
		bool SplitBetweenPersons { get; }
		int EstimatedGuestsCount { get; }
		INamed MarketingSource { get; }
	}

	public interface IOrderGuestItem
	{
		Guid Id { get; }
		int Rank { get; }
		string Name { get; }
	}

	public interface IOrderCookingItem
	{
		Guid Id { get; }
		IOrderGuestItem Guest { get; }
		decimal Amount { get; }
		bool Deleted { get; }
		DateTime? PrintTime { get; }
		DateTime? CookingStartTime { get; }
		DateTime? CookingFinishTime { get; }
		TimeSpan? CookingTime { get; }
		IProductSize Size { get; }
		DateTime? ServeTime { get; }
		IItemComment Comment { get; }
		OrderItemStatus Status { get; }
		OrderItemCourse Course { get; }
	}

	public interface IOrderProductItem : IOrderCookingItem
	{
		IProduct Product { get; }
		decimal Price { get; }
		decimal Cost { get; }
		IReadOnlyList<IOrderModifierItem> AssignedModifiers { get; }
	}

	public interface IOrderCompoundItem : IOrderCookingItem
	{
		IOrderCompoundItemComponent PrimaryComponent { get; }
		IOrderCompoundItemComponent SecondaryComponent { get; }
		ICompoundItemTemplate Template { get; }
		IReadOnlyList<IOrderModifierItem> CommonModifiers { get; }
	}

	public interface IOrderCompoundItemComponent
	{
		IProduct Product { get; }
		decimal Price { get; }
		decimal Cost { get; }
		IReadOnlyList<IOrderModifierItem> Modifiers { get; }
	}

	public interface IOrderModifierItem
	{
		Guid Id { get; }
		IProduct Product { get; }
		decimal Amount { get; }
		decimal Price { get; }
		decimal Cost { get; }
		bool Deleted { get; }
		bool AmountIndependentOfParentAmount { get; }
	}
}

namespace Brarovo.Front.Api.Data.Kitchen
{
	public enum KitchenOrderItemProcessingStatus
	{
		Idle,
		Processing1,
		Processing2,
		Processing3,
		Processing4,
		ProcessingComplete,
		Served
	}

	public interface IKitchenOrder
	{
		Guid Id { get; }
		int Number { get; }
		Guid BaseOrderId { get; }
		IUser Waiter { get; }
		ITable Table { get; }
		IReadOnlyList<IKitchenOrderCookingItem> Items { get; }
		IOrderType OrderType { get; }
		string OriginName { get; }
		string ExternalNumber { get; }
	}

	/// <summary>
	/// What a kitchen item and a kitchen modifier have in common: where and how far it is cooked.
	/// </summary>
	public interface IKitchenOrderProcessing
	{
		Guid Id { get; }
		IRestaurantSection Kitchen { get; }
		bool Deleted { get; }
		DateTime? EstimatedCookingBeginTime { get; }
		DateTime? Processing1BeginTime { get; }
		DateTime? Processing2BeginTime { get; }
		DateTime? Processing3BeginTime { get; }
		DateTime? Processing4BeginTime { get; }
		DateTime? ProcessingCompleteTime { get; }
		DateTime? ServeTime { get; }
		KitchenOrderItemProcessingStatus ProcessingStatus { get; }
		TimeSpan? CookingTime { get; }
	}

	public interface IKitchenOrderCookingItem : IKitchenOrderProcessing
	{
		OrderItemCourse Course { get; }
		int ServeGroupNumber { get; }
		bool IsCookingStarted { get; }
		DateTime PrintTime { get; }
		IProductSize Size { get; }
		IItemComment Comment { get; }
	}

	public interface IKitchenOrderProductItem : IKitchenOrderCookingItem
	{
		IProduct Product { get; }
		decimal Amount { get; }
		IReadOnlyList<IKitchenOrderModifierItem> Modifiers { get; }
	}

	public interface IKitchenOrderCompoundItem : IKitchenOrderCookingItem
	{
		IKitchenOrderCompoundItemComponent PrimaryComponent { get; }
		IKitchenOrderCompoundItemComponent SecondaryComponent { get; }
		ICompoundItemTemplate Template { get; }
		IReadOnlyList<IKitchenOrderModifierItem> CommonModifiers { get; }
	}

	public interface IKitchenOrderCompoundItemComponent
	{
		IProduct Product { get; }
		decimal Amount { get; }
		IReadOnlyList<IKitchenOrderModifierItem> Modifiers { get; }
	}

	public interface IKitchenOrderModifierItem : IKitchenOrderProcessing
	{
		IProduct Product { get; }
		decimal Amount { get; }
		bool AmountIndependentOfParentAmount { get; }
		bool IsSeparate { get; }
	}
}

namespace Brarovo.Front.Api.Data.Assortment
{
	public enum ProductType
	{
		Dish,
		Goods,
		Modifier,
		Service
	}

	public sealed class FoodValue
	{
		public decimal Fat { get; set; }
		public decimal Protein { get; set; }
		public decimal Carbohydrate { get; set; }
		public decimal Caloricity { get; set; }
	}

	public interface IProductCategory
	{
		Guid Id { get; }
		string Name { get; }
	}

	public interface IProductGroup
	{
		Guid Id { get; }
		string Name { get; }
		IProductGroup TryGetParent();
		IReadOnlyList<IProduct> GetChildProducts();
		IReadOnlyList<IProductGroup> GetChildGroups();
	}

	public interface IProduct
	{
		Guid Id { get; }
		string Name { get; }
		string FullName { get; }
		string Description { get; }
		string ForeignName { get; }
		string DescriptionForeign { get; }
		string KitchenName { get; }
		FoodValue FoodValue { get; }
		decimal Price { get; }
		ProductType Type { get; }
		IProductCategory Category { get; }
		bool IsActive { get; }
		int MenuIndex { get; }
		string Number { get; }
		TimeSpan? ExpirationTime { get; }
		IProductGroup TryGetParent();

		/// <summary>
		/// The modifiers for a size of the product; null for the product without a size.
		/// </summary>
		IReadOnlyList<ISimpleModifier> GetSimpleModifiers(IProductSize size);
		IReadOnlyList<IGroupModifier> GetGroupModifiers(IProductSize size);
	}

	public interface IProductSize
	{
		string Name { get; }
		string KitchenName { get; }
	}

	public interface ICompoundItemTemplate
	{
		string Name { get; }
		bool AllowProductsCombining { get; }
		IProductSize Scale { get; }
	}

	public interface ISimpleModifier
	{
		IProduct Product { get; }
		int DefaultAmount { get; }
		int MinimumAmount { get; }
		int MaximumAmount { get; }
		bool AmountIndependentOfParentAmount { get; }
	}

	public interface IChildModifier : ISimpleModifier
	{
		bool HideIfDefaultAmount { get; }
	}

	public interface IGroupModifier
	{
		IProductGroup ProductGroup { get; }
		IReadOnlyList<IChildModifier> Items { get; }
		int MinimumAmount { get; }
		int MaximumAmount { get; }
	}
}

namespace Brarovo.Front.Api.Data.ProductStocks
{
	public interface IProductStocksList
	{
		Guid Id { get; }
		IReadOnlyList<IProductStock> Stocks { get; }
	}

	public interface IProductStock
	{
		IProduct Product { get; }
		IReadOnlyList<IProductBatch> Batches { get; }
		decimal CookDebt { get; }
	}

	public interface IProductBatch
	{
		DateTime CookingTime { get; }
		decimal Amount { get; }
	}
}
