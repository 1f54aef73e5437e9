/*
 * Runs the plugin's self-hosted Web API server. The constructor builds the address and
 * configuration from application settings, sets up OData query options, CORS, routes and a
 * validation filter tied to a shared slot manager, then starts opening the server in the
 * background. It also stores balancer notifications by kitchen order id and prunes old entries
 * when a cafe session opens. Dispose waits for startup, then releases everything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reactive.Disposables;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Cors;
using System.Web.Http.SelfHost;
using Microsoft.AspNet.OData.Extensions;
using Microsoft.AspNet.OData.Formatter;
using Microsoft.OData;
using Microsoft.OData.UriParser;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Brarovo.Front.Api.Attributes;
using Brarovo.Front.Api.Data.Common;
using Brarovo.Front.Api.WebServer.Auth;
using Brarovo.Front.Api.WebServer.Data;
using Brarovo.Front.Api.WebServer.Repository;

namespace Brarovo.Front.Api.WebServer
{
	[PluginLicenseModuleId(21057701)]
	public sealed class WebServerPlugin : IFrontPlugin
	{
		private readonly HttpSelfHostServer server;
		private readonly SlotsManager slotsManager;
		private readonly Task startServerTask;
		private readonly IDisposable subscriptions;

		/// <summary>
		/// Written by the balancer notification handler and pruned on each cafe session opening.
		/// </summary>
		private readonly StorageRepository Storage = new StorageRepository("data.json");

		public void Dispose()
		{
			// Waiting for the start task first keeps closing from overlapping an open still in
			// progress.
			startServerTask.Wait();
			server.CloseAsync().Wait();
			server.Dispose();
			PluginContext.Log.Info("Web server stopped.");
			slotsManager.Dispose();
			subscriptions?.Dispose();
		}

		/// <summary>
		/// Контсруктор плагина
		/// </summary>
		public WebServerPlugin()
		{
			Uri baseAddress = new UriBuilder
			{
				Scheme = Properties.Settings.Default.HttpsMode ? Uri.UriSchemeHttps : Uri.UriSchemeHttp,
				Host = Properties.Settings.Default.BaseAddress,
				Port = Properties.Settings.Default.Port
			}.Uri;
			var config = new ExtendedHttpSelfHostConfiguration(baseAddress)
			{
				HostNameComparisonMode = HostNameComparisonMode.WeakWildcard,
				SendTimeout = Properties.Settings.Default.SendTimeout,
				ReceiveTimeout = Properties.Settings.Default.ReceiveTimeout
			};
			config.Count().Filter().OrderBy().Expand().Select().MaxTop(null);
			config.EnableDependencyInjection(b => b.AddService<ODataUriResolver>(ServiceLifetime.Singleton, sp => new StringAsEnumResolver()));
			var allowOrigin = Properties.Settings.Default.AccessControlAllowOrigin;
			// Credentials are switched off whenever the origin is the wildcard, because CORS
			// forbids credentialed responses to any origin. Surrounding spaces are ignored, so " *
			// " also counts as the wildcard.
			var anyOrigin = string.Equals(allowOrigin?.Trim(), "*", StringComparison.Ordinal);
			var corsAttr = new EnableCorsAttribute(
				allowOrigin,
				Properties.Settings.Default.AccessControlAllowHeaders,
				Properties.Settings.Default.AccessControlAllowMethods)
			{
				SupportsCredentials = Properties.Settings.Default.AccessControlAllowCredentials && !anyOrigin
			};
			config.EnableCors(corsAttr);
			config.Routes.MapHttpRoute(
				RouteHelper.ApiName, "api/{controller}/{id}", new
				{
					id = RouteParameter.Optional
				});
			// This route needs an id and captures any further path in custom. Shorter URLs match
			// the default route first, since routes are tried in order.
			config.Routes.MapHttpRoute(
				"CustomRoutesApi", "api/{controller}/{id}/{*custom}");

			slotsManager = new SlotsManager(PluginContext.Integration.GetDataStorageDirectoryPath());
			config.Filters.Add(new Validator(slotsManager));

			IList<ODataMediaTypeFormatter> oDataFormatters = ODataMediaTypeFormatters.Create();
			// Index 0 puts the OData formatters ahead of the built-in JSON and XML formatters.
			config.Formatters.InsertRange(0, oDataFormatters);

			PluginContext.Log.InfoFormat(
				"Supported json formats: '{0}'",
				string.Join(
					"', '",
					config.Formatters.JsonFormatter.SupportedMediaTypes.Select(
						j => j.MediaType)));
			PluginContext.Log.InfoFormat(
				"Supported xml formats: '{0}'",
				string.Join(
					"', '",
					config.Formatters.XmlFormatter.SupportedMediaTypes.Select(
						j => j.MediaType)));

			// The static properties make the login and logout controllers share the slot manager
			// used by the validator filter.
			LoginController.Slots = slotsManager;
			LogoutController.Slots = slotsManager;
			server = new HttpSelfHostServer(config);
			// The constructor returns before the server is listening. The task is kept so that
			// Dispose can wait for it.
			startServerTask = StartServer(baseAddress);
			PluginContext.Log.InfoFormat(
				"SendTimeout: '{0}', ReceiveTimeout: '{1}'",
				config.SendTimeout,
				config.ReceiveTimeout);

			var d = new CompositeDisposable();
			d.Add(PluginContext.Operations.GetExternalNotificationSubscription("Brarovo.Front.Api.KDSBalancePlugin.Data")
				.Subscribe(BalancerNotification));

			d.Add(PluginContext.Notifications.CafeSessionOpening.Subscribe(x =>
			{
				PluginContext.Log.Info("Start removing data");
				Storage.RemoveOutdatedData();
				PluginContext.Log.Info("Completed");
			}));
			subscriptions = d;
		}

		private async Task StartServer(Uri baseAddress)
		{
			try
			{
				await server.OpenAsync();
				PluginContext.Log.InfoFormat("Web server started. {0}", baseAddress);
			}
			catch (AddressAccessDeniedException ex)
			{
				// A missing URL reservation gets a netsh hint in the log before the plugin asks to
				// shut down.
				PluginContext.Log.WarnFormat(
					"Access to address is denied: {0}{1}" +
					"Grant administrator privileges to the current user or log in as administrator and allow the current user to listen that url running command like this: " +
					"“{2}”",
					ex.Message,
					Environment.NewLine,
					@"netsh http add urlacl url=http://*:<port>/ user=<user>");
				PluginContext.Shutdown("Access to address is denied.");
			}
			catch (Exception ex)
			{
				PluginContext.Log.Error("Couldn't start web server", ex);
				PluginContext.Shutdown("Unhandled exception on starting web server.");
			}
		}

		private void BalancerNotification(string message)
		{
			try
			{
				if(message == null)
				{
					PluginContext.Log.Warn("BalancerNotification: empty message");
					return;
				}
				// Malformed JSON throws here and is logged by the catch below.
				var notification = JObject.Parse(message);
				if(notification == null)
					return;

				var kitchenOrderIdStr = notification["kitchenOrderId"]?.ToString();
				// Messages with no kitchenOrderId, or one that is not a GUID, are dropped without
				// logging.
				if (kitchenOrderIdStr != null && Guid.TryParse(kitchenOrderIdStr, out var kitchenOrderId))
				{
					var storageData = new StorageData
					{
						KitchenOrderId = kitchenOrderId,
						ExternalData = message,
						LastUpdate = DateTime.Now
					};
					Storage.AddOrUpdate(storageData);
				}
			}
			catch (Exception e)
			{
				PluginContext.Log.Error(e.Message, e);
			}
		}
	}
}
