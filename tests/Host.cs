using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Http;
using System.Reactive.Disposables;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Brarovo.Front.Api;
using Brarovo.Front.Api.Terminal;
using Brarovo.Front.Api.WebServer;
using Brarovo.Front.Api.WebServer.Auth;
using Newtonsoft.Json.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// Does what the example host does: the terminal's data from the example's JSON, a data folder,
	/// and the plug-in started on the settings' address.
	/// </summary>
	public sealed class Host : IDisposable
	{
		public const string BaseAddress = "http://127.0.0.1:9042/";

		/// <summary>
		/// Under Mono each stopped server leaves receive threads of the self-host's transport blocked
		/// in the thread pool, which then starves; a larger pool keeps the many starts here apart.
		/// </summary>
		static Host()
		{
			ThreadPool.SetMaxThreads(1000, 1000);
			ThreadPool.SetMinThreads(500, 500);
		}

		public Host() : this(Path.Combine(Path.GetTempPath(), "backend-tests", Guid.NewGuid().ToString()))
		{
		}

		public Host(string dataFolder)
		{
			DataFolder = dataFolder;
			Operations = TerminalOperationService.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "terminal.json"));
			PluginContext.Initialize(dataFolder, Operations, reason => ShutdownReason = reason);
			Plugin = new WebServerPlugin();
			((Task)typeof(WebServerPlugin).GetField("startServerTask", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Plugin)).Wait();
		}

		public string DataFolder { get; }
		public TerminalOperationService Operations { get; }
		public WebServerPlugin Plugin { get; }
		public string ShutdownReason { get; private set; }
		/// <summary>
		/// A new connection for each request, so that none is reused from a server that has stopped.
		/// </summary>
		public HttpClient Client { get; } = new HttpClient { BaseAddress = new Uri(BaseAddress), DefaultRequestHeaders = { ConnectionClose = true } };

		/// <summary>
		/// The slot table of the running plug-in, as a granted licence would fill it.
		/// </summary>
		internal ConcurrentDictionary<Guid, SlotWithStart> Slots =>
			(ConcurrentDictionary<Guid, SlotWithStart>)typeof(SlotsManager).GetField("slots", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(LoginController.Slots);

		public Guid PlaceSlot()
		{
			var clientId = Guid.NewGuid();
			Slots[clientId] = new SlotWithStart(clientId, 2050, Disposable.Empty, TimeStamp.Now());
			return clientId;
		}

		public string SlotsDatabase => Path.Combine(DataFolder, "Slots.sdf");

		public HttpResponseMessage Get(string path) => Client.GetAsync(path).Result;

		public string Text(HttpResponseMessage response) => response.Content.ReadAsStringAsync().Result;

		/// <summary>
		/// GET with the key, asserting 200, and the answer's JSON.
		/// </summary>
		public JToken Json(string path, Guid key)
		{
			var response = Get(path + (path.Contains("?") ? "&" : "?") + "key=" + key);
			Assert.Equal(System.Net.HttpStatusCode.OK, response.StatusCode);
			return JToken.Parse(Text(response));
		}

		public void Dispose()
		{
			Client.Dispose();
			Plugin.Dispose();
		}
	}
}
