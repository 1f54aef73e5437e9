/*
 * Read-only checks of the plug-in's data endpoints against the fixed data that Host serves. JSON
 * is fetched through one shared LoggedInHost, and the tests check counts, field values, ordering
 * and links. Links in the answers are absolute URLs starting with Host.BaseAddress plus "api/",
 * and several tests follow them back into the API. xUnit builds the fixture once for the whole
 * class and disposes it after the last test. For that reason no test here may change data or log
 * its key out.
 */
using System;
using System.Linq;
using System.Net;
using Brarovo.Front.Api.Data.Brd;
using Brarovo.Front.Api.WebServer.Data;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
	/// <summary>
	/// One running plug-in with one client let in, for the tests that only read.
	/// </summary>
	public sealed class LoggedInHost : IDisposable
	{
		/// <summary>
		/// The Host must exist before PlaceSlot can add a slot to it, and the key returned is the
		/// one every read in the class uses.
		/// </summary>
		public LoggedInHost()
		{
			Host = new Host();
			Key = Host.PlaceSlot();
		}

		public Host Host { get; }
		public Guid Key { get; }

		/// <summary>
		/// Passes the placed key with every path, so the reads get past the key check that
		/// AuthTests exercises.
		/// </summary>
		public JToken Json(string path) => Host.Json(path, Key);

		public void Dispose() => Host.Dispose();
	}

	public class DataTests : IClassFixture<LoggedInHost>
	{
		/// <summary>
		/// Prefix of every link in the answers; for example, the waiter of the dine-in order is Api
		/// + "users/Anna".
		/// </summary>
		private const string Api = Host.BaseAddress + "api/";
		private const string DineInOrder = "88888888-0000-0000-0000-000000000001";
		private readonly LoggedInHost host;

		public DataTests(LoggedInHost host)
		{
			this.host = host;
		}

		[Fact]
		public void Orders_give_guests_with_their_items_customers_and_links()
		{
			var orders = host.Json("api/orders");
			// The list holds two orders. Deep equality with the single-order answer shows that
			// both endpoints give the same shape and content for the dine-in order.
			Assert.Equal(2, orders.Count());
			var order = host.Json("api/orders/" + DineInOrder);
			Assert.True(JToken.DeepEquals(orders[0], order));

			Assert.Equal(Api + "users/Anna", (string)order["Waiter"]);
			Assert.Equal(Api + "tables/1", (string)order["Table"]);
			Assert.Equal(Api + "orders/" + DineInOrder, (string)order["Url"]);
			Assert.False((bool)order["IsDeliveryOrder"]);
			Assert.Null((string)order["Delivery"]);
			Assert.Equal("Petrov", (string)order["Customers"][0]["Surname"]);

			var guests = order["Guests"];
			// The first guest has a plain product and a compound item, and the second guest has no
			// items, so guests without items still appear.
			Assert.Equal(new[] { 2, 0 }, guests.Select(g => g["Items"].Count()));
			var product = guests[0]["Items"][0];
			Assert.Equal("Margherita Large", (string)product["Name"]);
			Assert.Equal("No basil", (string)product["Comment"]);
			Assert.Equal("Cheese", (string)product["Modifiers"][0]["Name"]);
			Assert.Equal(Api + "products/1", (string)product["Product"]);
			var compound = guests[0]["Items"][1];
			Assert.True((bool)compound["IsCompound"]);
			Assert.Equal("Half and half", (string)compound["Name"]);
			// A compound item carries its own price and modifiers, and each half is described
			// under PrimaryComponent or SecondaryComponent with its own modifiers and product
			// link.
			Assert.Equal(11m, (decimal)compound["Price"]);
			Assert.Equal(Api + "products/2", (string)compound["SecondaryComponent"]["Product"]);
			Assert.Equal("Olives", (string)compound["PrimaryComponent"]["Modifiers"][0]["Name"]);
			Assert.Equal("Sauce", (string)compound["Modifiers"][0]["Name"]);

			var delivery = orders[1];
			Assert.True((bool)delivery["IsDeliveryOrder"]);
			Assert.Equal(Api + "deliveries/2", (string)delivery["Delivery"]);
			Assert.Equal((int)OrderServiceTypes.DeliveryByCourier, (int)delivery["OrderServiceType"]);
		}

		[Fact]
		public void Links_in_an_answer_lead_to_the_linked_items()
		{
			var order = host.Json("api/orders/" + DineInOrder);
			// The link strings are full URLs, yet Json accepts them as well as relative paths.
			// Following each link must land on the item it names.
			Assert.Equal("Anna", (string)host.Json((string)order["Waiter"])["Name"]);
			Assert.Equal(1, (int)host.Json((string)order["Table"])["Number"]);
			var kitchenOrder = host.Json("api/kitchenorders/1");
			Assert.Equal("Kitchen", (string)host.Json((string)kitchenOrder["Items"][0]["Kitchen"])["Name"]);
			Assert.Equal(1, (int)host.Json((string)kitchenOrder["BaseOrder"])["Number"]);
		}

		[Fact]
		public void Kitchen_orders_give_items_with_modifiers_compound_halves_and_kitchens()
		{
			// Kitchen order 1 belongs to the dine-in order, and kitchen order 2 is flagged as
			// self-service delivery.
			Assert.Equal(2, host.Json("api/kitchenorders").Count());
			var kitchenOrder = host.Json("api/kitchenorders/1");
			Assert.Equal(Api + "kitchenorders/1", (string)kitchenOrder["Url"]);
			Assert.Equal((int)OrderServiceTypes.Common, (int)kitchenOrder["OrderServiceType"]);
			Assert.Equal(Api + "orders/" + DineInOrder, (string)kitchenOrder["BaseOrder"]);
			var product = kitchenOrder["Items"][0];
			Assert.Equal("Margherita Large", (string)product["ProductName"]);
			Assert.Equal(Api + "sections/Kitchen", (string)product["Kitchen"]);
			Assert.Equal("Cheese", (string)product["Modifiers"][0]["ProductName"]);
			var compound = kitchenOrder["Items"][1];
			Assert.Equal("Half and half", (string)compound["ProductName"]);
			Assert.Equal(1m, (decimal)compound["Amount"]);
			// A modifier on the second half can be marked separate on its own.
			Assert.True((bool)compound["SecondaryComponent"]["Modifiers"][0]["IsSeparate"]);

			Assert.True((bool)host.Json("api/kitchenorders/2")["IsDeliverySelfService"]);
		}

		[Fact]
		public void Deliveries_are_the_delivery_orders_only_with_the_address_embedded()
		{
			// Single() fails unless exactly one delivery exists. Of the two orders only the second
			// is a delivery order, so deliveries list delivery orders only, and the list entry
			// equals deliveries/2.
			var delivery = host.Json("api/deliveries").Single();
			Assert.True(JToken.DeepEquals(delivery, host.Json("api/deliveries/2")));
			Assert.Equal(Api + "orders/88888888-0000-0000-0000-000000000002", (string)delivery["Order"]);
			Assert.Equal(Api + "clients/77777777-0000-0000-0000-000000000002", (string)delivery["Client"]);
			Assert.Equal(Api + "users/Boris", (string)delivery["Courier"]);
			Assert.Equal((int)DeliveryStatus.OnWay, (int)delivery["Status"]);
			Assert.Equal("Flyer", (string)delivery["MarketingSource"]);
			Assert.Equal("Springfield", (string)delivery["Address"]["City"]);
			Assert.Equal("Main street", (string)delivery["Address"]["Street"]);
		}

		[Fact]
		public void Clients_categories_stocks_tables_and_users_are_listed_and_found()
		{
			Assert.Equal(new[] { "Ivan", "Olga" }, host.Json("api/clients").Select(c => (string)c["Name"]));
			Assert.Equal("Smirnova", (string)host.Json("api/clients/77777777-0000-0000-0000-000000000002")["Surname"]);

			Assert.Equal(new[] { "Food", "Drinks" }, host.Json("api/productcategories").Select(c => (string)c["Name"]));
			Assert.Equal("Drinks", (string)host.Json("api/productcategories/22222222-0000-0000-0000-000000000002")["Name"]);

			var stocks = host.Json("api/productstockslists/dddddddd-0000-0000-0000-000000000001")["Stocks"];
			Assert.Equal(Api + "products/1", (string)stocks[0]["Product"]);
			// Batches of product 1 come in stored order, 4 then 2, not sorted by amount.
			Assert.Equal(new[] { 4m, 2m }, stocks[0]["Batches"].Select(b => (decimal)b["Amount"]));
			Assert.Single(host.Json("api/productstockslists"));

			// The tables of all sections.
			Assert.Equal(new[] { 1, 2, 3 }, host.Json("api/tables").Select(t => (int)t["Number"]));
			// Tables are found by number, and the answer carries the table's Guid id.
			Assert.Equal("66666666-0000-0000-0000-000000000003", (string)host.Json("api/tables/3")["Id"]);

			Assert.Equal(2, host.Json("api/users").Count());
			Assert.Equal("+10000000002", (string)host.Json("api/users/Boris")["CellPhone"]);
		}

		[Fact]
		public void Products_give_modifiers_parent_group_and_category()
		{
			// Product 1 sits in the Pizza group under the Kitchen group. It has one simple
			// modifier and one group modifier whose items are listed in order.
			Assert.Equal(6, host.Json("api/products").Count());
			var product = host.Json("api/products/1");
			Assert.Equal("Pizza", (string)product["ParentGroupName"]);
			Assert.Equal(Api + "productgroups/33333333-0000-0000-0000-000000000002", (string)product["ParentGroup"]);
			Assert.Equal(Api + "productcategories/22222222-0000-0000-0000-000000000001", (string)product["Category"]);
			Assert.Equal(10.5m, (decimal)product["FoodValueFat"]);
			Assert.Equal("Sauce", (string)product["SimpleModifiers"].Single()["Name"]);
			var groupModifier = product["GroupModifiers"].Single();
			Assert.Equal("Toppings", (string)groupModifier["ProductGroupName"]);
			Assert.Equal(new[] { "Cheese", "Olives" }, groupModifier["Items"].Select(i => (string)i["Name"]));
		}

		[Fact]
		public void Product_groups_give_parent_child_products_and_child_groups()
		{
			// Five groups in all. The Kitchen group is a top group with no parent and no products
			// of its own, and its two child groups come as links. The Pizza group links back to it
			// and lists products 1 and 2.
			Assert.Equal(5, host.Json("api/productgroups").Count());
			var kitchen = host.Json("api/productgroups/33333333-0000-0000-0000-000000000001");
			Assert.Null((string)kitchen["ParentGroup"]);
			Assert.Empty(kitchen["Products"]);
			Assert.Equal(
				new[] { Api + "productgroups/33333333-0000-0000-0000-000000000002", Api + "productgroups/33333333-0000-0000-0000-000000000003" },
				kitchen["ProductGroups"].Select(g => (string)g));
			var pizza = host.Json("api/productgroups/33333333-0000-0000-0000-000000000002");
			Assert.Equal((string)kitchen["Url"], (string)pizza["ParentGroup"]);
			Assert.Equal(new[] { Api + "products/1", Api + "products/2" }, pizza["Products"].Select(p => (string)p));
		}

		[Fact]
		public void Quick_menu_gives_every_sections_groups_once_or_one_sections()
		{
			// Without an id, each section's groups appear once, so Kitchen and Bar show up only
			// once however many sections use them. With a section id only that section's groups
			// appear. An unknown Guid gives an empty list, not 404.
			Assert.Equal(new[] { "Kitchen", "Bar" }, host.Json("api/quickmenu").Select(g => (string)g["Name"]));
			Assert.Equal(new[] { "Bar" }, host.Json("api/quickmenu/55555555-0000-0000-0000-000000000002").Select(g => (string)g["Name"]));
			Assert.Empty(host.Json("api/quickmenu/" + Guid.NewGuid()));
		}

		[Fact]
		public void Sections_are_found_by_name_and_group_paths_follow_the_quick_menu()
		{
			// Lookups by path go section, then top group on its quick menu, then child group. A
			// path that does not resolve gives a JSON null, not the 404 that single items give.
			Assert.Equal(new[] { "Hall", "Terrace", "Kitchen" }, host.Json("api/sections").Select(s => (string)s["Name"]));
			Assert.Equal(new[] { 1, 2 }, host.Json("api/sections/Hall")["Tables"].Select(t => (int)t["Number"]));

			Assert.Equal("Pizza", (string)host.Json("api/sections/Hall/Kitchen/Pizza")["Name"]);
			Assert.Equal("Hot drinks", (string)host.Json("api/sections/Terrace/Bar/Hot drinks")["Name"]);
			Assert.Equal(JTokenType.Null, host.Json("api/sections/Hall/Kitchen/Pasta").Type);
			// Kitchen is not on the terrace's quick menu, and Pizza is not a top group.
			Assert.Equal(JTokenType.Null, host.Json("api/sections/Terrace/Kitchen/Pizza").Type);
			Assert.Equal(JTokenType.Null, host.Json("api/sections/Hall/Pizza").Type);
		}

		[Theory]
		[InlineData("orders/00000000-0000-0000-0000-000000000009")]
		[InlineData("kitchenorders/9")]
		[InlineData("deliveries/1")]
		[InlineData("clients/00000000-0000-0000-0000-000000000009")]
		[InlineData("products/999")]
		[InlineData("productcategories/00000000-0000-0000-0000-000000000009")]
		[InlineData("productgroups/00000000-0000-0000-0000-000000000009")]
		[InlineData("productstockslists/00000000-0000-0000-0000-000000000009")]
		[InlineData("sections/Cellar")]
		[InlineData("tables/9")]
		[InlineData("users/Nobody")]
		public void An_unknown_id_number_or_name_is_not_found(string path)
		{
			// Host.Get is used instead of Json so the raw status and message can be checked; the
			// key therefore has to be added to the query by hand.
			var response = host.Host.Get("api/" + path + "?key=" + host.Key);
			Assert.Equal(HttpStatusCode.NotFound, response.StatusCode);
			Assert.Contains("Item Not Found.", host.Host.Text(response));
		}

		[Fact]
		public void Lists_take_odata_query_options()
		{
			// Only order 2 has status Bill. Ordering by price, highest first, with top 2 gives
			// Pepperoni then Margherita. Skipping one client drops Ivan and leaves Olga. $select
			// leaves Name as the only property of each user.
			Assert.Equal(new[] { 2 }, host.Json("api/orders?$filter=Status eq 'Bill'").Select(o => (int)o["Number"]));
			Assert.Equal(new[] { "Pepperoni", "Margherita" }, host.Json("api/products?$orderby=Price desc&$top=2").Select(p => (string)p["Name"]));
			Assert.Equal(new[] { "Olga" }, host.Json("api/clients?$skip=1").Select(c => (string)c["Name"]));
			var user = (JObject)host.Json("api/users?$select=Name")[0];
			Assert.Equal(new[] { "Name" }, user.Properties().Select(p => p.Name));
		}
	}
}
