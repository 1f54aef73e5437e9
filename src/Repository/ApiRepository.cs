/*
 * Answers the web server's read requests from the terminal's live data. Every call fetches the
 * current lists from PluginContext.Operations, picks what it needs with LINQ, and converts each
 * object with the matching web type's ConvertFrom, passing along the operation service and the
 * HTTP request. The class keeps no state of its own. Lists and lookups are rebuilt from the
 * terminal on each call. The external-data methods first find the order, kitchen order or item by
 * Id, and only query the terminal's key-value store once that entity has been found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

using Brarovo.Front.Api.Data.Assortment;
using Brarovo.Front.Api.Data.Kitchen;
using Brarovo.Front.Api.Data.Orders;
using Brarovo.Front.Api.WebServer.Data;

namespace Brarovo.Front.Api.WebServer.Repository
{
	/// <summary>
	/// Reads the terminal's data from PluginContext.Operations and converts it to the web types.
	/// Lists give all the terminal has; lookups give the first match, or null when there is none.
	/// </summary>
	internal class ApiRepository
	{
		/// <summary>
		/// This is read anew on every access, so PluginContext.Initialize must have run before any
		/// method here. Otherwise the first call on a null service throws a NullReferenceException.
		/// </summary>
		private static V9Preview3.IOperationService Operations => PluginContext.Operations;

		/// <summary>
		/// ToList does every conversion now. Enumerating the result later neither queries the
		/// terminal again nor repeats ConvertFrom.
		/// </summary>
		public IEnumerable<Order> GetOrders(HttpRequestMessage request) =>
			Operations.GetOrders().Select(o => Order.ConvertFrom(o, Operations, request)).ToList();

		/// <summary>
		/// Uses the same Id search as the external-data methods and passes its result to
		/// ConvertFrom, which may be null.
		/// </summary>
		public Order GetOrderById(Guid id, HttpRequestMessage request) =>
			Order.ConvertFrom(FindOrder(id), Operations, request);

		/// <summary>
		/// Deliveries are the terminal's orders that are delivery orders.
		/// </summary>
		public IEnumerable<Delivery> GetDeliveries(HttpRequestMessage request) =>
			Operations.GetOrders().OfType<IDeliveryOrder>().Select(d => Delivery.ConvertFrom(d, Operations, request)).ToList();

		/// <summary>
		/// Only delivery orders are searched, so an ordinary order with the same number is skipped.
		/// With two deliveries numbered 7, the one earlier in the terminal's list wins.
		/// </summary>
		public Delivery GetDeliveryByNumber(int number, HttpRequestMessage request) =>
			Delivery.ConvertFrom(Operations.GetOrders().OfType<IDeliveryOrder>().FirstOrDefault(d => d.Number == number), Operations, request);

		public IEnumerable<KitchenOrder> GetKitchenOrders(HttpRequestMessage request) =>
			Operations.GetKitchenOrders().Select(o => KitchenOrder.ConvertFrom(o, Operations, request)).ToList();

		/// <summary>
		/// Kitchen orders are matched here by Number, while FindKitchenOrder matches them by Id.
		/// </summary>
		public KitchenOrder GetKitchenOrderByNumber(int number, HttpRequestMessage request) =>
			KitchenOrder.ConvertFrom(Operations.GetKitchenOrders().FirstOrDefault(o => o.Number == number), Operations, request);

		public IEnumerable<Client> GetClients(HttpRequestMessage request) =>
			Operations.GetClients().Select(c => Client.ConvertFrom(c, Operations, request)).ToList();

		/// <summary>
		/// Unlike the other lookups, this search is left to the terminal's own TryGetClientById
		/// rather than a scan of GetClients.
		/// </summary>
		public Client GetClientById(Guid id, HttpRequestMessage request) =>
			Client.ConvertFrom(Operations.TryGetClientById(id), Operations, request);

		public IEnumerable<Product> GetProducts(HttpRequestMessage request) =>
			Operations.GetProducts().Select(p => Product.ConvertFrom(p, Operations, request)).ToList();

		/// <summary>
		/// Product numbers are strings compared with ==, which is ordinal and case-sensitive, so
		/// "a1" does not find "A1".
		/// </summary>
		public Product GetProductByNumber(string number, HttpRequestMessage request) =>
			Product.ConvertFrom(Operations.GetProducts().FirstOrDefault(p => p.Number == number), Operations, request);

		public IEnumerable<ProductCategory> GetProductCategories(HttpRequestMessage request) =>
			Operations.GetProductCategories().Select(c => ProductCategory.ConvertFrom(c, Operations, request)).ToList();

		public ProductCategory GetProductCategoryById(Guid id, HttpRequestMessage request) =>
			ProductCategory.ConvertFrom(Operations.GetProductCategories().FirstOrDefault(c => c.Id == id), Operations, request);

		public IEnumerable<ProductGroup> GetProductGroups(HttpRequestMessage request) =>
			Operations.GetProductGroups().Select(g => ProductGroup.ConvertFrom(g, Operations, request)).ToList();

		public ProductGroup GetProductGroupById(Guid id, HttpRequestMessage request) =>
			ProductGroup.ConvertFrom(Operations.GetProductGroups().FirstOrDefault(g => g.Id == id), Operations, request);

		public IEnumerable<ProductStocksList> GetProductStocksLists(HttpRequestMessage request) =>
			Operations.GetProductStocksLists().Select(l => ProductStocksList.ConvertFrom(l, Operations, request)).ToList();

		public ProductStocksList GetProductStocksListById(Guid id, HttpRequestMessage request) =>
			ProductStocksList.ConvertFrom(Operations.GetProductStocksLists().FirstOrDefault(l => l.Id == id), Operations, request);

		public IEnumerable<Section> GetSections(HttpRequestMessage request) =>
			Operations.GetRestaurantSections().Select(s => Section.ConvertFrom(s, Operations, request)).ToList();

		/// <summary>
		/// The section name must match exactly, including case.
		/// </summary>
		public Section GetSectionByName(string name, HttpRequestMessage request) =>
			Section.ConvertFrom(Operations.GetRestaurantSections().FirstOrDefault(s => s.Name == name), Operations, request);

		/// <summary>
		/// The tables of all sections.
		/// </summary>
		public IEnumerable<Table> GetTables(HttpRequestMessage request) =>
			Operations.GetRestaurantSections().SelectMany(s => s.Tables).Select(t => Table.ConvertFrom(t, Operations, request)).ToList();

		/// <summary>
		/// Tables are scanned section by section in list order. If two sections both have a table
		/// 5, the first section's table is returned.
		/// </summary>
		public Table GetTableByNumber(int number, HttpRequestMessage request) =>
			Table.ConvertFrom(Operations.GetRestaurantSections().SelectMany(s => s.Tables).FirstOrDefault(t => t.Number == number), Operations, request);

		public IEnumerable<User> GetUsers(HttpRequestMessage request) =>
			Operations.GetUsers().Select(u => User.ConvertFrom(u, Operations, request)).ToList();

		/// <summary>
		/// The user name must match exactly. If several users share a name, the first in the
		/// terminal's list is returned.
		/// </summary>
		public User GetUserByName(string name, HttpRequestMessage request) =>
			User.ConvertFrom(Operations.GetUsers().FirstOrDefault(u => u.Name == name), Operations, request);

		/// <summary>
		/// The quick-menu groups of every section, each group once.
		/// </summary>
		public IEnumerable<ProductGroup> GetQuickMenu(HttpRequestMessage request) =>
			ConvertGroups(Operations.GetRestaurantSections().SelectMany(s => s.QuickMenu).Distinct(), request);

		/// <summary>
		/// The quick-menu groups of one section; none for an unknown section.
		/// </summary>
		public IEnumerable<ProductGroup> GetQuickMenu(Guid sectionId, HttpRequestMessage request) =>
			ConvertGroups(Operations.GetRestaurantSections().Where(s => s.Id == sectionId).SelectMany(s => s.QuickMenu), request);

		/// <summary>
		/// Starts at the quick-menu groups of the named section and follows the group names down
		/// through child groups. Null when the section or a name is not found.
		/// </summary>
		public ProductGroup GetProductGroup(string sectionName, string[] groupNames, HttpRequestMessage request)
		{
			// The first section with this exact name is used. A later section with the same name
			// is never reached.
			var section = Operations.GetRestaurantSections().FirstOrDefault(s => s.Name == sectionName);
			if (section == null)
				return null;

			// The search starts at the section's quick menu, not at all product groups. A group
			// that is not on the quick menu can only be reached through a quick-menu ancestor.
			IEnumerable<IProductGroup> level = section.QuickMenu;
			// This stays null if groupNames is empty, so ConvertFrom then receives null.
			IProductGroup group = null;
			foreach (var name in groupNames)
			{
				// Each name is looked up only among the current level's groups. For example, with
				// ["Drinks", "Hot"], "Drinks" must be on the quick menu and "Hot" must be one of
				// Drinks' child groups, and Hot is converted.
				group = level.FirstOrDefault(g => g.Name == name);
				if (group == null)
					return null;
				level = group.GetChildGroups();
			}

			// Only the group for the last name is converted; the groups passed on the way down are
			// not returned.
			return ProductGroup.ConvertFrom(group, Operations, request);
		}

		/// <summary>
		/// ?.Id yields null when no order has this Id. GetExternalData then returns null without
		/// asking the terminal.
		/// </summary>
		public string GetOrderExternalData(Guid orderId, string key, HttpRequestMessage request) =>
			GetExternalData(FindOrder(orderId)?.Id, key);

		/// <summary>
		/// An unknown order gives an empty sequence rather than null.
		/// </summary>
		public IEnumerable<KeyValuePair<string, string>> GetOrderAllExternalData(Guid orderId, bool isPublicOnly, HttpRequestMessage request) =>
			GetAllExternalData(FindOrder(orderId)?.Id, isPublicOnly);

		/// <summary>
		/// The kitchen order is found by Id, not by the Number used in GetKitchenOrderByNumber.
		/// </summary>
		public string GetKitchenOrderExternalData(Guid kitchenOrderId, string key, HttpRequestMessage request) =>
			GetExternalData(FindKitchenOrder(kitchenOrderId)?.Id, key);

		public IEnumerable<KeyValuePair<string, string>> GetKitchenOrderAllExternalData(Guid kitchenOrderId, bool isPublicOnly, HttpRequestMessage request) =>
			GetAllExternalData(FindKitchenOrder(kitchenOrderId)?.Id, isPublicOnly);

		/// <summary>
		/// This is null both when the kitchen order is missing and when it has no item with that
		/// Id.
		/// </summary>
		public string GetKitchenOrderItemExternalData(Guid kitchenOrderId, Guid kitchenOrderItemId, string key, HttpRequestMessage request) =>
			GetExternalData(FindKitchenOrderItem(kitchenOrderId, kitchenOrderItemId)?.Id, key);

		public IEnumerable<KeyValuePair<string, string>> GetKitchenOrderItemAllExternalData(Guid kitchenOrderId, Guid kitchenOrderItemId, bool isPublicOnly, HttpRequestMessage request) =>
			GetAllExternalData(FindKitchenOrderItem(kitchenOrderId, kitchenOrderItemId)?.Id, isPublicOnly);

		/// <summary>
		/// This is a linear scan of every order on each call, shared by GetOrderById and the order
		/// external-data methods.
		/// </summary>
		private static IOrder FindOrder(Guid id) =>
			Operations.GetOrders().FirstOrDefault(o => o.Id == id);

		private static IKitchenOrder FindKitchenOrder(Guid id) =>
			Operations.GetKitchenOrders().FirstOrDefault(o => o.Id == id);

		/// <summary>
		/// The item is looked for among the items of that kitchen order only.
		/// </summary>
		private static IKitchenOrderCookingItem FindKitchenOrderItem(Guid kitchenOrderId, Guid itemId) =>
			FindKitchenOrder(kitchenOrderId)?.Items.FirstOrDefault(i => i.Id == itemId);

		/// <summary>
		/// The null guard keeps the terminal from being asked about entities the searches above did
		/// not find.
		/// </summary>
		private static string GetExternalData(Guid? entityId, string key) =>
			entityId == null ? null : Operations.TryGetExternalData(entityId.Value, key);

		/// <summary>
		/// The terminal's dictionary is returned as it stands, since it is already a sequence of
		/// key-value pairs. Whether private keys are included depends on isPublicOnly.
		/// </summary>
		private static IEnumerable<KeyValuePair<string, string>> GetAllExternalData(Guid? entityId, bool isPublicOnly) =>
			entityId == null ? Enumerable.Empty<KeyValuePair<string, string>>() : Operations.GetAllExternalData(entityId.Value, isPublicOnly);

		/// <summary>
		/// The input may be a lazy Distinct or SelectMany query over the sections. ToList runs it
		/// and all conversions once, here.
		/// </summary>
		private static IEnumerable<ProductGroup> ConvertGroups(IEnumerable<IProductGroup> groups, HttpRequestMessage request) =>
			groups.Select(g => ProductGroup.ConvertFrom(g, Operations, request)).ToList();
	}
}
