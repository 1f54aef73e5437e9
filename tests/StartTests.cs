/*
 * Checks the web server's lifecycle on the fixed settings address. It checks that the server
 * answers while running, stops listening once disposed, records a shutdown reason when its port is
 * taken, and sends CORS headers only for requests that carry an Origin.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using Xunit;

namespace Tests
{
	public class StartTests
	{
		[Fact]
		public void Server_listens_on_the_settings_address_until_disposed()
		{
			var host = new Host();
			var response = host.Get("api/orders");
			Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
			Assert.Contains("Log in first.", host.Text(response));

			host.Dispose();

			// A new client has no pooled connection, so the refused connection surfaces through
			// Result as an exception.
			using (var client = new HttpClient())
				Assert.ThrowsAny<Exception>(() => client.GetAsync(Host.BaseAddress + "api/orders").Result);
		}

		[Fact]
		public void A_busy_port_shuts_the_plugin_down()
		{
			// Holding port 9042 makes the start fail, and the reason arrives through the callback
			// that Host passes to PluginContext.Initialize.
			var listener = new TcpListener(IPAddress.Loopback, 9042);
			listener.Start();
			try
			{
				var host = new Host();
				Assert.Equal("Unhandled exception on starting web server.", host.ShutdownReason);
				host.Dispose();
			}
			finally
			{
				// Freeing the port even when an assertion fails keeps later tests able to start
				// their servers.
				listener.Stop();
			}
		}

		[Fact]
		public void Cors_headers_and_preflight_follow_the_settings()
		{
			using (var host = new Host())
			{
				var request = new HttpRequestMessage(HttpMethod.Get, "api/orders");
				request.Headers.Add("Origin", "http://pos.test");
				var response = host.Client.SendAsync(request).Result;
				Assert.Equal("*", response.Headers.GetValues("Access-Control-Allow-Origin").Single());
				// A "*" origin turns credentials off.
				Assert.False(response.Headers.Contains("Access-Control-Allow-Credentials"));

				var preflight = new HttpRequestMessage(HttpMethod.Options, "api/orders");
				preflight.Headers.Add("Origin", "http://pos.test");
				preflight.Headers.Add("Access-Control-Request-Method", "PUT");
				preflight.Headers.Add("Access-Control-Request-Headers", "X-Terminal");
				// The preflight echoes the requested method and header back as allowed.
				response = host.Client.SendAsync(preflight).Result;
				Assert.Equal(HttpStatusCode.OK, response.StatusCode);
				Assert.Equal("PUT", response.Headers.GetValues("Access-Control-Allow-Methods").Single());
				Assert.Equal("X-Terminal", response.Headers.GetValues("Access-Control-Allow-Headers").Single());

				// A request with no Origin gets no CORS headers.
				Assert.False(host.Get("api/orders").Headers.Contains("Access-Control-Allow-Origin"));
			}
		}
	}
}
