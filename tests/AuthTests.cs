/*
 * Drives the plug-in's login, logout and key checks through real HTTP requests to a Host, reading
 * status codes and message text from the answers. Every test builds its own Host and disposes it.
 * Slot state is checked in two places: the host's in-memory Slots dictionary and the rows of its
 * slots database file, read through SlotsDataContext over a SqlCeConnection. Keys come from
 * PlaceSlot, so the tests can reach a logged-in client without the licence check. The test
 * scenarios all expect a login to be refused for want of a free licence slot.
 */
using System;
using System.Data.SqlServerCe;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using Brarovo.Front.Api;
using Brarovo.Front.Api.WebServer.Auth;
using Xunit;

namespace Tests
{
	public class AuthTests
	{
		/// <summary>
		/// Opens a fresh data context on the host's slots database for each call, so the count
		/// reflects what is committed to the file, not any cached state.
		/// </summary>
		private static int SlotRows(Host host)
		{
			using (var context = new SlotsDataContext(new SqlCeConnection("Data Source=" + host.SlotsDatabase)))
				return context.Slots.Count();
		}

		[Fact]
		public void Login_reaches_the_licence_and_leaves_no_row_when_it_refuses()
		{
			using (var host = new Host())
			{
				// Module 2050 gets through to the licence check and is refused there with 403. The
				// test then checks that the refusal left neither a database row nor an entry in
				// Slots.
				var response = host.Get("api/login/2050");
				Assert.Equal(HttpStatusCode.Forbidden, response.StatusCode);
				Assert.Contains("No free licence slot for module 2050.", host.Text(response));
				Assert.Equal(0, SlotRows(host));
				Assert.Empty(host.Slots);
			}
		}

		/// <summary>
		/// 10050 and 12350 are above 10000 and end in 50, so they pass the module check and fail
		/// only at the licence. 9950 is below 10000 and 12351 ends in 51, so both get the
		/// invalid-module message. The POST and PUT cases show that login answers more than GET.
		/// </summary>
		[Theory]
		[InlineData("POST", 10050, true)]
		[InlineData("PUT", 12350, true)]
		[InlineData("GET", 9950, false)]
		[InlineData("GET", 12351, false)]
		public void Only_the_common_module_or_one_above_10000_ending_in_50_may_log_in(string method, int moduleId, bool valid)
		{
			using (var host = new Host())
			{
				var request = new HttpRequestMessage(new HttpMethod(method), "api/login/" + moduleId) { Content = new StringContent("") };
				var response = host.Client.SendAsync(request).Result;
				Assert.Equal(HttpStatusCode.Forbidden, response.StatusCode);
				Assert.Contains(
					valid ? "No free licence slot" : $"Login failed. ModuleId '{moduleId}' invalid for front web api.",
					host.Text(response));
			}
		}

		[Fact]
		public void Logout_releases_the_slot_and_answers_true_also_for_an_unknown_client()
		{
			using (var host = new Host())
			{
				// Logout by path has three effects: the key loses access (orders then answers
				// 403), a random unknown Guid still gets "true", and the query and cookie forms
				// each remove their slot, leaving Slots empty.
				var byId = host.PlaceSlot();
				var response = host.Get("api/logout/" + byId);
				Assert.Equal(HttpStatusCode.OK, response.StatusCode);
				Assert.Equal("true", host.Text(response));
				Assert.Equal(HttpStatusCode.Forbidden, host.Get("api/orders?key=" + byId).StatusCode);

				Assert.Equal("true", host.Text(host.Get("api/logout/" + Guid.NewGuid())));

				var byQuery = host.PlaceSlot();
				Assert.Equal("true", host.Text(host.Get("api/logout?key=" + byQuery)));
				Assert.False(host.Slots.ContainsKey(byQuery));

				var byCookie = host.PlaceSlot();
				var request = new HttpRequestMessage(HttpMethod.Post, "api/logout") { Content = new StringContent("") };
				request.Headers.Add("Cookie", "key=" + byCookie);
				Assert.Equal(HttpStatusCode.OK, host.Client.SendAsync(request).Result.StatusCode);
				Assert.Empty(host.Slots);
			}
		}

		[Fact]
		public void Every_other_action_needs_a_known_key_and_a_known_key_refreshes_its_idle_time()
		{
			using (var host = new Host())
			{
				// Three failures in order of checking: no key at all gives 401, a key that is not
				// a Guid gives 403 "Invalid key format.", and a well-formed Guid with no slot
				// gives 403 "Client not logged in."
				var response = host.Get("api/users");
				Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
				Assert.Contains("Log in first.", host.Text(response));

				response = host.Get("api/users?key=abc");
				Assert.Equal(HttpStatusCode.Forbidden, response.StatusCode);
				Assert.Contains("Invalid key format.", host.Text(response));

				response = host.Get("api/users?key=" + Guid.NewGuid());
				Assert.Equal(HttpStatusCode.Forbidden, response.StatusCode);
				Assert.Contains("Client not logged in.", host.Text(response));

				var key = host.PlaceSlot();
				// The slot is aged to the oldest time first. After one accepted request its
				// LastAccessTime lies within a minute of now, which can only be true if that
				// request refreshed it.
				host.Slots[key].LastAccessTime = TimeStamp.GetOldestTime();
				Assert.Equal(HttpStatusCode.OK, host.Get("api/users?key=" + key).StatusCode);
				Assert.True(TimeStamp.Now() - host.Slots[key].LastAccessTime < TimeSpan.FromMinutes(1));
			}
		}

		[Fact]
		public void The_key_in_the_query_goes_before_the_cookie()
		{
			using (var host = new Host())
			{
				// A valid query key with a bad cookie passes. A bad query key fails even though
				// the cookie holds a valid key, so the cookie is read only when the query has no
				// key. A cookie alone passes.
				var key = host.PlaceSlot();
				var request = new HttpRequestMessage(HttpMethod.Get, "api/users?key=" + key);
				request.Headers.Add("Cookie", "key=abc");
				Assert.Equal(HttpStatusCode.OK, host.Client.SendAsync(request).Result.StatusCode);

				request = new HttpRequestMessage(HttpMethod.Get, "api/users?key=abc");
				request.Headers.Add("Cookie", "key=" + key);
				Assert.Equal(HttpStatusCode.Forbidden, host.Client.SendAsync(request).Result.StatusCode);

				request = new HttpRequestMessage(HttpMethod.Get, "api/users");
				request.Headers.Add("Cookie", "key=" + key);
				Assert.Equal(HttpStatusCode.OK, host.Client.SendAsync(request).Result.StatusCode);
			}
		}

		[Fact]
		public void Rows_left_by_an_earlier_run_are_released_at_start()
		{
			// The first host only creates the data folder and its Slots.sdf, then is disposed. A
			// row is then written straight into that file. A second Host on the same folder must
			// find zero rows, showing that start-up releases leftover slots.
			string dataFolder;
			using (var host = new Host())
				dataFolder = host.DataFolder;

			using (var context = new SlotsDataContext(new SqlCeConnection("Data Source=" + System.IO.Path.Combine(dataFolder, "Slots.sdf"))))
			{
				context.Slots.InsertOnSubmit(new Slot { ClientId = Guid.NewGuid(), ModuleId = 2050 });
				context.SubmitChanges();
			}

			using (var host = new Host(dataFolder))
			{
				Assert.Equal(0, SlotRows(host));
				Assert.Empty(host.Slots);
			}
		}

		[Fact]
		public void Logins_and_logouts_at_the_same_time_take_turns_on_the_slot_database()
		{
			using (var host = new Host())
			{
				// 1000 calls run on 32 threads. Even i log in and are refused, giving 500 answers
				// of 403. Odd i log out placed[i / 2]: i = 1 gives index 0 and i = 999 gives index
				// 499, so each placed key is released exactly once, giving 500 answers of 200 and
				// no rows left.
				var placed = Enumerable.Range(0, 500).Select(_ => host.PlaceSlot()).ToArray();
				var answers = Enumerable.Range(0, 1000).AsParallel().WithDegreeOfParallelism(32).Select(i =>
				{
					var request = new HttpRequestMessage();
					// Each hand-built request gets its own HttpConfiguration, which Web API's
					// CreateResponse and CreateErrorResponse helpers read when the controller's
					// Slots object answers outside the HTTP pipeline.
					request.SetConfiguration(new HttpConfiguration());
					// A refusal may come back as a thrown HttpResponseException instead of a
					// returned response, so its status is counted the same way.
					try { return i % 2 == 0 ? LoginController.Slots.Login(2050, request).StatusCode : LoginController.Slots.Logout(placed[i / 2], request).StatusCode; }
					catch (HttpResponseException e) { return e.Response.StatusCode; }
				}).ToArray();
				Assert.Equal(500, answers.Count(a => a == HttpStatusCode.Forbidden));
				Assert.Equal(500, answers.Count(a => a == HttpStatusCode.OK));
				Assert.Equal(0, SlotRows(host));
				Assert.Empty(host.Slots);
			}
		}
	}
}
