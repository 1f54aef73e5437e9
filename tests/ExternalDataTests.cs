/*
 * Tests the external data routes, with the class's tests sharing one logged-in host fixture, and
 * the storage of balancer messages, where each test starts its own Host. The external data tests
 * read one value by key, or the keys of all entries filtered by isPublicOnly, for an order, a
 * kitchen order or one of its items. The balancer tests send notifications through the terminal
 * operations and read stored messages back with a slot key from PlaceSlot. Between them they check
 * that messages survive a restart on the same data folder, that malformed messages are dropped and
 * that old entries are pruned.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using Brarovo.Front.Api;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
	public class ExternalDataTests : IClassFixture<LoggedInHost>
	{
		private const string Order = "orderId=88888888-0000-0000-0000-000000000001";
		private const string KitchenOrder = "kitchenOrderId=aaaaaaaa-0000-0000-0000-000000000001";
		private const string Item = "kitchenOrderItemId=bbbbbbbb-0000-0000-0000-000000000001";
		private readonly LoggedInHost host;

		public ExternalDataTests(LoggedInHost host)
		{
			this.host = host;
		}

		/// <summary>
		/// Takes the answer as an array of objects with a "Key" property and sorts the keys, so
		/// that the assertions do not depend on the order the server returns.
		/// </summary>
		private string[] Keys(string query) =>
			host.Json("api/externaldata?" + query).Select(p => (string)p["Key"]).OrderBy(k => k).ToArray();

		[Fact]
		public void External_data_of_orders_kitchen_orders_and_their_items_by_key_or_all()
		{
			Assert.Equal("1234", (string)host.Json("api/externaldata?" + Order + "&externalDataKey=loyaltyCard"));
			// With isPublicOnly=true only loyaltyCard comes back, while false adds note, so the
			// flag decides whether non-public entries are included.
			Assert.Equal(new[] { "loyaltyCard" }, Keys(Order + "&isPublicOnly=true"));
			Assert.Equal(new[] { "loyaltyCard", "note" }, Keys(Order + "&isPublicOnly=false"));

			Assert.Equal("high", (string)host.Json("api/externaldata?" + KitchenOrder + "&externalDataKey=priority"));
			Assert.Equal(new[] { "display" }, Keys(KitchenOrder + "&isPublicOnly=true"));

			// An item's data is addressed with both its kitchen order id and its own item id.
			Assert.Equal("Oven 1", (string)host.Json("api/externaldata?" + KitchenOrder + "&" + Item + "&externalDataKey=station"));
			Assert.Equal(new[] { "station" }, Keys(KitchenOrder + "&" + Item + "&isPublicOnly=false"));

			Assert.Equal("Screen 2", (string)host.Json("api/kitchenorderexternaldata/aaaaaaaa-0000-0000-0000-000000000001/display"));
		}

		[Fact]
		public void An_unknown_order_item_or_key_gives_null_or_nothing()
		{
			// A missing key or an unknown order gives JSON null, while asking for all keys of an
			// unknown order gives an empty array.
			Assert.Equal(JTokenType.Null, host.Json("api/externaldata?" + Order + "&externalDataKey=missing").Type);
			Assert.Equal(JTokenType.Null, host.Json("api/externaldata?orderId=" + Guid.NewGuid() + "&externalDataKey=loyaltyCard").Type);
			Assert.Empty(Keys("orderId=" + Guid.NewGuid() + "&isPublicOnly=false"));
			// The item belongs to kitchen order 1, not to kitchen order 2.
			Assert.Equal(JTokenType.Null, host.Json("api/externaldata?kitchenOrderId=aaaaaaaa-0000-0000-0000-000000000002&" + Item + "&externalDataKey=station").Type);
			Assert.Equal(JTokenType.Null, host.Json("api/kitchenorderexternaldata/aaaaaaaa-0000-0000-0000-000000000001/missing").Type);
		}
	}

	public class BalancerNotificationTests
	{
		private const string Source = "Brarovo.Front.Api.KDSBalancePlugin.Data";
		private const string KitchenOrderId = "aaaaaaaa-0000-0000-0000-000000000001";

		/// <summary>
		/// Json appends key as a further query parameter and asserts 200, so the key must be a slot
		/// that is already placed.
		/// </summary>
		private static JToken Stored(Host host, Guid key, string kitchenOrderId) =>
			host.Json("api/storageexternaldata?kitchenOrderId=" + kitchenOrderId, key);

		[Fact]
		public void A_balancer_message_is_kept_whole_and_served_also_after_a_restart()
		{
			var message = "{\"kitchenOrderId\":\"" + KitchenOrderId + "\",\"screen\":2}";
			string dataFolder;
			// The first host is disposed before the second starts on the same data folder, which
			// frees port 9042 and makes the second host read the message back from disk.
			using (var host = new Host())
			{
				dataFolder = host.DataFolder;
				host.Operations.SendExternalNotification(Source, message);
				Assert.Equal(message, (string)Stored(host, host.PlaceSlot(), KitchenOrderId));
			}

			using (var host = new Host(dataFolder))
				Assert.Equal(message, (string)Stored(host, host.PlaceSlot(), KitchenOrderId));
		}

		[Fact]
		public void Messages_that_are_no_json_object_or_have_no_guid_are_dropped()
		{
			using (var host = new Host())
			{
				// These are invalid JSON, a kitchenOrderId that is no GUID, no kitchenOrderId, and
				// a source other than the balancer. None of them may create data.json.
				host.Operations.SendExternalNotification(Source, "not json");
				host.Operations.SendExternalNotification(Source, "{\"kitchenOrderId\":\"12\"}");
				host.Operations.SendExternalNotification(Source, "{\"screen\":2}");
				host.Operations.SendExternalNotification("Another.Plugin", "{\"kitchenOrderId\":\"" + KitchenOrderId + "\"}");
				Assert.False(File.Exists(Path.Combine(host.DataFolder, "data.json")));

				var message = "{\"kitchenOrderId\":\"" + KitchenOrderId + "\"}";
				host.Operations.SendExternalNotification(Source, message);
				Assert.Equal(message, (string)Stored(host, host.PlaceSlot(), KitchenOrderId));
			}
		}

		[Fact]
		public void Cafe_session_opening_removes_entries_not_updated_for_a_day()
		{
			var dataFolder = Path.Combine(Path.GetTempPath(), "backend-tests", Guid.NewGuid().ToString());
			Directory.CreateDirectory(dataFolder);
			var file = Path.Combine(dataFolder, "data.json");
			var fresh = Guid.NewGuid();
			// Seeds data.json before the host starts, with one entry two days old and one an hour
			// old.
			File.WriteAllText(file, JsonConvert.SerializeObject(new[]
			{
				new { KitchenOrderId = Guid.Parse(KitchenOrderId), ExternalData = "old", LastUpdate = DateTime.Now.AddDays(-2) },
				new { KitchenOrderId = fresh, ExternalData = "fresh", LastUpdate = DateTime.Now.AddHours(-1) }
			}));

			using (var host = new Host(dataFolder))
			{
				var key = host.PlaceSlot();
				// Loading the file does not prune, so the stale entry is still served until the
				// session opens.
				Assert.Equal("old", (string)Stored(host, key, KitchenOrderId));

				PluginContext.Notifications.RaiseCafeSessionOpening();

				Assert.Equal(JTokenType.Null, Stored(host, key, KitchenOrderId).Type);
				Assert.Equal("fresh", (string)Stored(host, key, fresh.ToString()));
				// The file itself is rewritten, keeping only the fresh entry.
				Assert.Equal(new[] { fresh }, JArray.Parse(File.ReadAllText(file)).Select(e => (Guid)e["KitchenOrderId"]));
			}
		}
	}
}
