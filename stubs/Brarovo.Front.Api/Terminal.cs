// Stand-in for the front's plug-in API: the terminal's data held in memory, read from a JSON file.
// Objects that are used in several places carry "$id" where they first appear and "$ref" after;
// an item of several kinds names its class with "$type" (for example "OrderCompoundItem").
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Brarovo.Front.Api.Data.Assortment;
using Brarovo.Front.Api.Data.Brd;
using Brarovo.Front.Api.Data.Common;
using Brarovo.Front.Api.Data.Kitchen;
using Brarovo.Front.Api.Data.Orders;
using Brarovo.Front.Api.Data.Organization.Sections;
using Brarovo.Front.Api.Data.ProductStocks;
using Brarovo.Front.Api.Data.Security;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Brarovo.Front.Api.Terminal
{
	public sealed class TerminalOperationService : V9Preview3.IOperationService
	{
		[JsonProperty] private List<IUser> Users = new List<IUser>();
		[JsonProperty] private List<IProductCategory> ProductCategories = new List<IProductCategory>();
		[JsonProperty] private List<IProductGroup> ProductGroups = new List<IProductGroup>();
		[JsonProperty] private List<IProduct> Products = new List<IProduct>();
		[JsonProperty] private List<IRestaurantSection> Sections = new List<IRestaurantSection>();
		[JsonProperty] private List<IClient> Clients = new List<IClient>();
		[JsonProperty] private List<IOrder> Orders = new List<IOrder>();
		[JsonProperty] private List<IKitchenOrder> KitchenOrders = new List<IKitchenOrder>();
		[JsonProperty] private List<IProductStocksList> ProductStocksLists = new List<IProductStocksList>();
		[JsonProperty] private List<ExternalDataItem> ExternalData = new List<ExternalDataItem>();

		private readonly Subject<KeyValuePair<string, string>> externalNotifications = new Subject<KeyValuePair<string, string>>();

		public static TerminalOperationService Load(string jsonPath)
		{
			var service = new TerminalOperationService();
			var resolver = new InterfaceResolver();
			JsonConvert.PopulateObject(File.ReadAllText(jsonPath), service, new JsonSerializerSettings
			{
				ContractResolver = resolver,
				SerializationBinder = resolver,
				TypeNameHandling = TypeNameHandling.Auto,
				ObjectCreationHandling = ObjectCreationHandling.Replace
			});
			foreach (var group in service.ProductGroups)
				(group.TryGetParent() as ProductGroup)?.ChildGroups.Add(group);
			foreach (var product in service.Products)
				(product.TryGetParent() as ProductGroup)?.ChildProducts.Add(product);
			return service;
		}

		public IClient TryGetClientById(Guid id) => Clients.FirstOrDefault(c => c.Id == id);
		public IReadOnlyList<IClient> GetClients() => Clients;
		public IReadOnlyList<IOrder> GetOrders() => Orders;
		public IReadOnlyList<IProduct> GetProducts() => Products;
		public IReadOnlyList<IProductGroup> GetProductGroups() => ProductGroups;
		public IReadOnlyList<IProductCategory> GetProductCategories() => ProductCategories;
		public IReadOnlyList<IRestaurantSection> GetRestaurantSections() => Sections;
		public IReadOnlyList<IUser> GetUsers() => Users;
		public IReadOnlyList<IKitchenOrder> GetKitchenOrders() => KitchenOrders;
		public IReadOnlyList<IProductStocksList> GetProductStocksLists() => ProductStocksLists;

		public string TryGetExternalData(Guid entityId, string key) =>
			ExternalData.FirstOrDefault(d => d.EntityId == entityId && d.Key == key)?.Value;

		public IReadOnlyDictionary<string, string> GetAllExternalData(Guid entityId, bool isPublicOnly) =>
			ExternalData.Where(d => d.EntityId == entityId && (d.IsPublic || !isPublicOnly)).ToDictionary(d => d.Key, d => d.Value);

		public IObservable<string> GetExternalNotificationSubscription(string sourceName) =>
			externalNotifications.Where(n => n.Key == sourceName).Select(n => n.Value);

		/// <summary>
		/// Delivers a message from another plug-in to those that subscribed to its source.
		/// </summary>
		public void SendExternalNotification(string sourceName, string message) =>
			externalNotifications.OnNext(new KeyValuePair<string, string>(sourceName, message));

		/// <summary>
		/// Reads an interface as the class of this namespace with the same name less the leading I,
		/// and a "$type" as a class name of this namespace.
		/// </summary>
		private sealed class InterfaceResolver : DefaultContractResolver, ISerializationBinder
		{
			protected override JsonContract CreateContract(Type objectType) =>
				base.CreateContract(objectType.IsInterface ? Find(objectType.Name.Substring(1)) ?? objectType : objectType);

			public Type BindToType(string assemblyName, string typeName) =>
				Find(typeName) ?? throw new JsonSerializationException("Unknown $type " + typeName);

			public void BindToName(Type serializedType, out string assemblyName, out string typeName)
			{
				assemblyName = null;
				typeName = serializedType.Name;
			}

			private static Type Find(string name) => typeof(InterfaceResolver).Assembly.GetType(typeof(ExternalDataItem).Namespace + "." + name);
		}
	}

	public sealed class ExternalDataItem
	{
		/// <summary>
		/// The order, kitchen order or kitchen order item that the data is kept on.
		/// </summary>
		public Guid EntityId { get; set; }
		public string Key { get; set; }
		public string Value { get; set; }
		public bool IsPublic { get; set; }
	}

	public class Named : INamed
	{
		public string Name { get; set; }
	}

	public sealed class Street : Named, IStreet
	{
		public INamed City { get; set; }
	}

	public sealed class User : IUser
	{
		public Guid Id { get; set; }
		public string Name { get; set; }
		public bool IsSessionOpen { get; set; }
		public string CellPhone { get; set; }
	}

	public sealed class Client : IClient
	{
		public Guid Id { get; set; }
		public string Name { get; set; }
		public string Surname { get; set; }
	}

	public sealed class Table : ITable
	{
		public Guid Id { get; set; }
		public int Number { get; set; }
	}

	public sealed class RestaurantSection : IRestaurantSection
	{
		public Guid Id { get; set; }
		public string Name { get; set; }
		public IReadOnlyList<ITable> Tables { get; set; } = new ITable[0];
		public IReadOnlyList<IProductGroup> QuickMenu { get; set; } = new IProductGroup[0];
	}

	public sealed class ProductCategory : IProductCategory
	{
		public Guid Id { get; set; }
		public string Name { get; set; }
	}

	public sealed class ProductGroup : IProductGroup
	{
		public Guid Id { get; set; }
		public string Name { get; set; }
		public IProductGroup Parent { get; set; }
		internal List<IProduct> ChildProducts { get; } = new List<IProduct>();
		internal List<IProductGroup> ChildGroups { get; } = new List<IProductGroup>();
		public IProductGroup TryGetParent() => Parent;
		public IReadOnlyList<IProduct> GetChildProducts() => ChildProducts;
		public IReadOnlyList<IProductGroup> GetChildGroups() => ChildGroups;
	}

	public sealed class Product : IProduct
	{
		public Guid Id { get; set; }
		public string Name { get; set; }
		public string FullName { get; set; }
		public string Description { get; set; }
		public string ForeignName { get; set; }
		public string DescriptionForeign { get; set; }
		public string KitchenName { get; set; }
		public FoodValue FoodValue { get; set; } = new FoodValue();
		public decimal Price { get; set; }
		public ProductType Type { get; set; }
		public IProductCategory Category { get; set; }
		public bool IsActive { get; set; }
		public int MenuIndex { get; set; }
		public string Number { get; set; }
		public TimeSpan? ExpirationTime { get; set; }
		public IProductGroup Parent { get; set; }
		public IReadOnlyList<ISimpleModifier> SimpleModifiers { get; set; } = new ISimpleModifier[0];
		public IReadOnlyList<IGroupModifier> GroupModifiers { get; set; } = new IGroupModifier[0];
		public IProductGroup TryGetParent() => Parent;
		public IReadOnlyList<ISimpleModifier> GetSimpleModifiers(IProductSize size) => SimpleModifiers;
		public IReadOnlyList<IGroupModifier> GetGroupModifiers(IProductSize size) => GroupModifiers;
	}

	public class SimpleModifier : ISimpleModifier
	{
		public IProduct Product { get; set; }
		public int DefaultAmount { get; set; }
		public int MinimumAmount { get; set; }
		public int MaximumAmount { get; set; }
		public bool AmountIndependentOfParentAmount { get; set; }
	}

	public sealed class ChildModifier : SimpleModifier, IChildModifier
	{
		public bool HideIfDefaultAmount { get; set; }
	}

	public sealed class GroupModifier : IGroupModifier
	{
		public IProductGroup ProductGroup { get; set; }
		public IReadOnlyList<IChildModifier> Items { get; set; } = new IChildModifier[0];
		public int MinimumAmount { get; set; }
		public int MaximumAmount { get; set; }
	}

	public sealed class ProductSize : IProductSize
	{
		public string Name { get; set; }
		public string KitchenName { get; set; }
	}

	public sealed class CompoundItemTemplate : ICompoundItemTemplate
	{
		public string Name { get; set; }
		public bool AllowProductsCombining { get; set; }
		public IProductSize Scale { get; set; }
	}

	public sealed class OrderType : IOrderType
	{
		public string Name { get; set; }
		public Data.Organization.OrderServiceTypes OrderServiceType { get; set; }
	}

	public sealed class ItemComment : IItemComment
	{
		public string Comment { get; set; }
		public bool Deleted { get; set; }
	}

	public class Order : IOrder
	{
		public Guid Id { get; set; }
		public int Number { get; set; }
		public OrderStatus Status { get; set; }
		public decimal FullSum { get; set; }
		public decimal ResultSum { get; set; }
		public string OriginName { get; set; }
		public string ExternalNumber { get; set; }
		public bool IsBanquetOrder { get; set; }
		public DateTime OpenTime { get; set; }
		public DateTime? BillTime { get; set; }
		public decimal ProcessedPaymentsSum { get; set; }
		public IUser Waiter { get; set; }
		public IUser Cashier { get; set; }
		public IReadOnlyList<ITable> Tables { get; set; } = new ITable[0];
		public string TabName { get; set; }
		public IReadOnlyList<IOrderGuestItem> Guests { get; set; } = new IOrderGuestItem[0];
		public IReadOnlyList<IOrderCookingItem> Items { get; set; } = new IOrderCookingItem[0];
		public IReadOnlyList<Guid> CustomerIds { get; set; } = new Guid[0];
		public IOrderType OrderType { get; set; }
	}

	public sealed class DeliveryOrder : Order, IDeliveryOrder
	{
		public IClient Client { get; set; }
		public IUser Courier { get; set; }
		public IUser DeliveryOperator { get; set; }
		public DeliveryStatus DeliveryStatus { get; set; }
		public string Phone { get; set; }
		public string Email { get; set; }
		public string Comment { get; set; }
		public IAddress Address { get; set; }
		public DateTime? CreateTime { get; set; }
		public DateTime ExpectedDeliverTime { get; set; }
		public DateTime? SendTime { get; set; }
		public DateTime? ActualDeliverTime { get; set; }
		public DateTime? CloseTime { get; set; }
		public DateTime? PredictedCookingCompleteTime { get; set; }
		public DateTime? PredictedDeliveryTime { get; set; }
		public TimeSpan? Duration { get; set; }
		public bool SplitBetweenPersons { get; set; }
		public int EstimatedGuestsCount { get; set; }
		public INamed MarketingSource { get; set; }
	}

	public sealed class Address : IAddress
	{
		public INamed Region { get; set; }
		public IStreet Street { get; set; }
		public string House { get; set; }
		public string Building { get; set; }
		public string Flat { get; set; }
		public string Entrance { get; set; }
		public string Floor { get; set; }
		public string Doorphone { get; set; }
		public string ExternalCartographyId { get; set; }
		public string AdditionalInfo { get; set; }
	}

	public sealed class OrderGuestItem : IOrderGuestItem
	{
		public Guid Id { get; set; }
		public int Rank { get; set; }
		public string Name { get; set; }
	}

	public abstract class OrderCookingItem : IOrderCookingItem
	{
		public Guid Id { get; set; }
		public IOrderGuestItem Guest { get; set; }
		public decimal Amount { get; set; }
		public bool Deleted { get; set; }
		public DateTime? PrintTime { get; set; }
		public DateTime? CookingStartTime { get; set; }
		public DateTime? CookingFinishTime { get; set; }
		public TimeSpan? CookingTime { get; set; }
		public IProductSize Size { get; set; }
		public DateTime? ServeTime { get; set; }
		public IItemComment Comment { get; set; }
		public OrderItemStatus Status { get; set; }
		public OrderItemCourse Course { get; set; }
	}

	public sealed class OrderProductItem : OrderCookingItem, IOrderProductItem
	{
		public IProduct Product { get; set; }
		public decimal Price { get; set; }
		public decimal Cost { get; set; }
		public IReadOnlyList<IOrderModifierItem> AssignedModifiers { get; set; } = new IOrderModifierItem[0];
	}

	public sealed class OrderCompoundItem : OrderCookingItem, IOrderCompoundItem
	{
		public IOrderCompoundItemComponent PrimaryComponent { get; set; }
		public IOrderCompoundItemComponent SecondaryComponent { get; set; }
		public ICompoundItemTemplate Template { get; set; }
		public IReadOnlyList<IOrderModifierItem> CommonModifiers { get; set; } = new IOrderModifierItem[0];
	}

	public sealed class OrderCompoundItemComponent : IOrderCompoundItemComponent
	{
		public IProduct Product { get; set; }
		public decimal Price { get; set; }
		public decimal Cost { get; set; }
		public IReadOnlyList<IOrderModifierItem> Modifiers { get; set; } = new IOrderModifierItem[0];
	}

	public sealed class OrderModifierItem : IOrderModifierItem
	{
		public Guid Id { get; set; }
		public IProduct Product { get; set; }
		public decimal Amount { get; set; }
		public decimal Price { get; set; }
		public decimal Cost { get; set; }
		public bool Deleted { get; set; }
		public bool AmountIndependentOfParentAmount { get; set; }
	}

	public sealed class KitchenOrder : IKitchenOrder
	{
		public Guid Id { get; set; }
		public int Number { get; set; }
		public Guid BaseOrderId { get; set; }
		public IUser Waiter { get; set; }
		public ITable Table { get; set; }
		public IReadOnlyList<IKitchenOrderCookingItem> Items { get; set; } = new IKitchenOrderCookingItem[0];
		public IOrderType OrderType { get; set; }
		public string OriginName { get; set; }
		public string ExternalNumber { get; set; }
	}

	public abstract class KitchenOrderProcessing : IKitchenOrderProcessing
	{
		public Guid Id { get; set; }
		public IRestaurantSection Kitchen { get; set; }
		public bool Deleted { get; set; }
		public DateTime? EstimatedCookingBeginTime { get; set; }
		public DateTime? Processing1BeginTime { get; set; }
		public DateTime? Processing2BeginTime { get; set; }
		public DateTime? Processing3BeginTime { get; set; }
		public DateTime? Processing4BeginTime { get; set; }
		public DateTime? ProcessingCompleteTime { get; set; }
		public DateTime? ServeTime { get; set; }
		public KitchenOrderItemProcessingStatus ProcessingStatus { get; set; }
		public TimeSpan? CookingTime { get; set; }
	}

	public abstract class KitchenOrderCookingItem : KitchenOrderProcessing, IKitchenOrderCookingItem
	{
		public OrderItemCourse Course { get; set; }
		public int ServeGroupNumber { get; set; }
		public bool IsCookingStarted { get; set; }
		public DateTime PrintTime { get; set; }
		public IProductSize Size { get; set; }
		public IItemComment Comment { get; set; }
	}

	public sealed class KitchenOrderProductItem : KitchenOrderCookingItem, IKitchenOrderProductItem
	{
		public IProduct Product { get; set; }
		public decimal Amount { get; set; }
		public IReadOnlyList<IKitchenOrderModifierItem> Modifiers { get; set; } = new IKitchenOrderModifierItem[0];
	}

	public sealed class KitchenOrderCompoundItem : KitchenOrderCookingItem, IKitchenOrderCompoundItem
	{
		public IKitchenOrderCompoundItemComponent PrimaryComponent { get; set; }
		public IKitchenOrderCompoundItemComponent SecondaryComponent { get; set; }
		public ICompoundItemTemplate Template { get; set; }
		public IReadOnlyList<IKitchenOrderModifierItem> CommonModifiers { get; set; } = new IKitchenOrderModifierItem[0];
	}

	public sealed class KitchenOrderCompoundItemComponent : IKitchenOrderCompoundItemComponent
	{
		public IProduct Product { get; set; }
		public decimal Amount { get; set; }
		public IReadOnlyList<IKitchenOrderModifierItem> Modifiers { get; set; } = new IKitchenOrderModifierItem[0];
	}

	public sealed class KitchenOrderModifierItem : KitchenOrderProcessing, IKitchenOrderModifierItem
	{
		public IProduct Product { get; set; }
		public decimal Amount { get; set; }
		public bool AmountIndependentOfParentAmount { get; set; }
		public bool IsSeparate { get; set; }
	}

	public sealed class ProductStocksList : IProductStocksList
	{
		public Guid Id { get; set; }
		public IReadOnlyList<IProductStock> Stocks { get; set; } = new IProductStock[0];
	}

	public sealed class ProductStock : IProductStock
	{
		public IProduct Product { get; set; }
		public IReadOnlyList<IProductBatch> Batches { get; set; } = new IProductBatch[0];
		public decimal CookDebt { get; set; }
	}

	public sealed class ProductBatch : IProductBatch
	{
		public DateTime CookingTime { get; set; }
		public decimal Amount { get; set; }
	}
}
