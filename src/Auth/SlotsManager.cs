/*
 * Tracks logged-in clients and their licence slots in a concurrent in-memory map, mirrored as rows
 * in a SQL Server Compact file. Startup opens or creates the file and releases every row left from
 * a previous run, and then a timer releases idle clients once a minute. Login writes the row
 * before acquiring the slot and deletes it again if licensing refuses. Logout, expiry and Dispose
 * dispose the slot, drop the map entry and delete the row.
 */
namespace Brarovo.Front.Api.WebServer.Auth {
	using System;
	using System.Collections.Concurrent;
	using System.Data;
	using System.Data.SqlServerCe;
	using System.IO;
	using System.Linq;
	using System.Net;
	using System.Net.Http;
	using System.Net.Http.Headers;
	using System.Reactive.Linq;
	using System.Security.Cryptography;
	using System.Web.Http;
	using Exceptions;
	using Properties;

	sealed class SlotsManager : IDisposable {
		const string DbName = "Slots.sdf";
		const int CommonModuleId = 2050;
		/// <summary>
		/// LocalCheck accepts 2050 or any id above 10000 whose last two digits are 50: 10150
		/// passes, 10151 fails, and 9950 fails for being too small.
		/// </summary>
		const int ModuleIdEnding = 50;
		const int ModuleIdMinValue = 10000;

		readonly IDbConnection connection;
		// The one connection is not thread-safe: requests and the expiry timer take turns on it.
		readonly object connectionLock = new object();
		/// <summary>
		/// Keyed by client id; entries restored from the database carry a null slot handle.
		/// </summary>
		readonly ConcurrentDictionary<Guid, SlotWithStart> slots = new ConcurrentDictionary<Guid, SlotWithStart>();
		readonly RNGCryptoServiceProvider randgen = new RNGCryptoServiceProvider();
		readonly IDisposable clearSlotsByTimer;

		public SlotsManager(string storagePath) {
			// Запись в базу Slots.sdf работала с ошибкой File I/O error (819 seek, 27 read). 
			// Устаревшая 32-битная dll SqlServerCe.dll не может записывать на 64-битную ОС. 
			// Поэтому, для 64-битной ОС и 32-битного процесса, меняем Windows\System32 на Windows\SysWOW64.
			storagePath = EnsureStoragePath(storagePath);

			var dbPath = Path.Combine(storagePath, DbName);
			PluginContext.Log.Info(dbPath);

			// Shared Read lets other processes read the file while it is open, and FlushInterval 1
			// writes committed changes to disk about every second.
			var connectionString = new SqlCeConnectionStringBuilder {
				DataSource = dbPath,
				PersistSecurityInfo = false,
				FileMode = "Shared Read",
				FlushInterval = 1
			};

			connection = new SqlCeConnection(connectionString.ToString());

			using (var context = new SlotsDataContext(connection)) {
				if (!File.Exists(dbPath)) context.CreateDatabase();
				if (connection.State != ConnectionState.Open) connection.Open();

				// Rows found here belong to a previous run, so they get the oldest timestamp and
				// no handle and are released straight away below.
				foreach (var slot in context.Slots) slots.GetOrAdd(slot.ClientId, new SlotWithStart(slot.ClientId, slot.ModuleId, null, TimeStamp.GetOldestTime()));

				ReleaseSlots(slots.Values.ToArray(), context);
			}

			var slotLifetime = Settings.Default.DefaultExp;
			// The first tick fires at once, then every minute; with a 20-minute lifetime, a client
			// last seen 21 minutes ago is released on the next tick through the locking overload.
			clearSlotsByTimer = Observable
				.Timer(TimeSpan.Zero, TimeSpan.FromMinutes(1))
				.Select(signalTime => {
					var timestamp = TimeStamp.Now();
					return slots.Values.Where(m => timestamp - m.LastAccessTime > slotLifetime).ToArray();
				})
				.Where(expiredSlots => expiredSlots.Length != 0)
				.Subscribe(ReleaseSlots);
		}

		/// <summary>
		/// Returns the path unchanged except for a 32-bit process on a 64-bit OS, where a System32
		/// segment in any letter case becomes SysWOW64 and each missing directory is created.
		/// </summary>
		static string EnsureStoragePath(string storagePath) {
			if (!Environment.Is64BitOperatingSystem || Environment.Is64BitProcess) return storagePath;

			var splittedPath = storagePath.Split(Path.DirectorySeparatorChar).Select(s => s.ToLower() == "system32" ? "SysWOW64" : s).ToArray();
			if (!splittedPath.Contains("SysWOW64")) return storagePath;

			var separator = Path.DirectorySeparatorChar;
			string path = String.Empty;
			bool first = true;
			foreach (var part in splittedPath) {
				// The first segment is taken as a drive such as C:, and inserting the separator
				// makes it C:\ so Path.Combine roots the path: C:\Windows\System32\Data builds
				// C:\, C:\Windows, C:\Windows\SysWOW64, then the full path.
				path = Path.Combine(path, first ? part.Insert(2, separator.ToString()) : part);
				if (first) first = false;
				if (!Directory.Exists(path)) {
					PluginContext.Log.InfoFormat("Creating '{0}'", path);
					Directory.CreateDirectory(path);
				}
			}
			return String.Join(separator.ToString(), splittedPath);
		}

		void ReleaseSlots(SlotWithStart[] slotsToRelease)
		{
			if (slotsToRelease.Length == 0) return;
			lock (connectionLock)
			using (var context = new SlotsDataContext(connection))
			{
				ReleaseSlots(slotsToRelease, context);
			}
		}

		/// <summary>
		/// For each slot the licence is released, its row queued for deletion and its entry
		/// removed, and the deletions are submitted together at the end. An
		/// InsufficientLicenseException only skips the licence release.
		/// </summary>
		void ReleaseSlots(SlotWithStart[] slotsToRelease, SlotsDataContext context) {
			if (slotsToRelease.Length == 0) return;

			foreach (var localSlot in slotsToRelease) {
				PluginContext.Log.InfoFormat("Logout for clientId '{0}' by trigger.", localSlot.ClientId);

				try {
					// A slot restored from the database has no handle, so one is acquired just to
					// dispose it.
					var slotApi = localSlot.SlotApi ?? PluginContext.Licensing.AcquireSlot(localSlot.ModuleId, localSlot.ClientId);
					slotApi.Dispose();
				} catch (InsufficientLicenseException licenseException) {
					PluginContext.Log.InfoFormat("Logout on front side skipped. {0}", licenseException);
				}

				var slotInDb =  context.Slots.SingleOrDefault(s => s.ClientId == localSlot.ClientId);
				if (slotInDb != null) context.Slots.DeleteOnSubmit(slotInDb);

				slots.TryRemove(localSlot.ClientId, out _);
			}
			context.SubmitChanges();
		}

		public HttpResponseMessage Login(int moduleId, HttpRequestMessage request) {
			PluginContext.Log.InfoFormat("Try login for moduleId '{0}'.", moduleId);
			LocalCheck(moduleId, request);

			// The row is written before licensing is asked, so a crash afterwards leaves a row
			// that the next startup releases.
			var clientId = CreateId();
			var lastAccessTime = TimeStamp.Now();
			var slot = new Slot { ClientId = clientId, ModuleId = moduleId };

			lock (connectionLock)
			using (var context = new SlotsDataContext(connection)) {
				context.Slots.InsertOnSubmit(slot);
				context.SubmitChanges();
			}

			PluginContext.Log.InfoFormat("Try login for clientId '{0}'.", clientId);
			try {
				var slotApi = PluginContext.Licensing.AcquireSlot(moduleId, clientId);
				slots.GetOrAdd(clientId, new SlotWithStart(clientId, moduleId, slotApi, lastAccessTime));
			} catch (InsufficientLicenseException licenseException) {
				lock (connectionLock)
				using (var context = new SlotsDataContext(connection)) {
					// Attach makes this fresh context track the entity so DeleteOnSubmit can
					// remove its row.
					context.Slots.Attach(slot);
					context.Slots.DeleteOnSubmit(slot);
					context.SubmitChanges();
				}

				PluginContext.Log.InfoFormat("Login failed. {0}", licenseException);
				throw new HttpResponseException(request.CreateErrorResponse(HttpStatusCode.Forbidden, licenseException.Message));
			}

			PluginContext.Log.Info("Login successful.");
			// The id goes back in the body and as a cookie named key, the name Validator reads,
			// valid for one day on the request's host.
			var response = request.CreateResponse(HttpStatusCode.OK, clientId);
			var cookie = new CookieHeaderValue("key", clientId.ToString()) {
				Expires = DateTimeOffset.Now.AddDays(1),
				Domain = request.RequestUri.Host,
				Path = "/",
			};
			response.Headers.AddCookies(new[] { cookie });
			return response;
		}

		void LocalCheck(int moduleId, HttpRequestMessage request) {
			if (moduleId == CommonModuleId) return;
			if (moduleId > ModuleIdMinValue && moduleId % 100 == ModuleIdEnding) return;

			var message = String.Format("Login failed. ModuleId '{0}' invalid for front web api.", moduleId);
			PluginContext.Log.Info(message);
			throw new HttpResponseException(request.CreateErrorResponse(HttpStatusCode.Forbidden, message));
		}

		/// <summary>
		/// Answers 200 with true even for an unknown client, and strips Set-Cookie either way.
		/// </summary>
		public HttpResponseMessage Logout(Guid clientId, HttpRequestMessage request) {
			PluginContext.Log.InfoFormat("Try logout for clientId '{0}'.", clientId);

			var res = request.CreateResponse(HttpStatusCode.OK, true);

			var slotMayBe = slots.TryGetValue(clientId, out var slot)
				? (Maybe<SlotWithStart>)slot
				: Maybe<SlotWithStart>.Empty;
			if (!slotMayBe.HasValue) {
				PluginContext.Log.InfoFormat("No clientId '{0}' in local slotsToRelease.", clientId);
				res.Headers.Remove("Set-Cookie");
				return res;
			}

			try {
				var slotApi = slotMayBe.Value.SlotApi ?? PluginContext.Licensing.AcquireSlot(slotMayBe.Value.ModuleId, clientId);
				slotApi.Dispose();
			} catch (InsufficientLicenseException licenseException) {
				PluginContext.Log.InfoFormat("Logout on front side skipped. {0}", licenseException);
			}

			slots.TryRemove(clientId, out _);

			lock (connectionLock)
			using (var context = new SlotsDataContext(connection)) {
				var slotForLogout = context.Slots.SingleOrDefault(s => s.ClientId == clientId);
				if (slotForLogout != null) context.Slots.DeleteOnSubmit(slotForLogout);
				context.SubmitChanges();
			}

			PluginContext.Log.Info("Logout successful.");
			res.Headers.Remove("Set-Cookie");
			return res;
		}

		/// <summary>
		/// A hit moves LastAccessTime to now, which keeps the timer from expiring an active client;
		/// an unknown id returns false without side effects.
		/// </summary>
		public bool CheckClient(Guid clientId) {
			var slotMayBe = slots.TryGetValue(clientId, out var slot)
				? (Maybe<SlotWithStart>)slot
				: Maybe<SlotWithStart>.Empty;
			if (!slotMayBe.HasValue) return false;

			slotMayBe.Value.LastAccessTime = TimeStamp.Now();
			return true;
		}

		Guid CreateId() {
			var randBytes = new byte[16];
			randgen.GetBytes(randBytes);
			return new Guid(randBytes);
		}

		public void Dispose() {
			// The timer stops first, so that no new tick starts once the connection is closed.
			clearSlotsByTimer.Dispose();

			ReleaseSlots(slots.Values.ToArray());

			lock (connectionLock)
			if (connection != null) {
				if (connection.State == ConnectionState.Open) connection.Close();
				connection.Dispose();
			}
		}
	}
}
