// Stand-in for the front's plug-in API (the front itself is the host and is not rebuilt): the
// context that the front hands to a plug-in, with only the members that the plug-in calls.
// The licensing part stands for the licence server and always refuses.
using System;
using System.Reactive.Subjects;

namespace Brarovo.Front.Api
{
	public interface IFrontPlugin : IDisposable
	{
	}

	/// <summary>
	/// What the front hands to its plug-ins. The host fills it with <see cref="Initialize"/> before it
	/// creates a plug-in.
	/// </summary>
	public static class PluginContext
	{
		private static Action<string> shutdown;

		public static Log Log { get; } = new Log();
		public static Integration Integration { get; private set; }
		public static V9Preview3.IOperationService Operations { get; private set; }
		public static Notifications Notifications { get; private set; }
		public static Licensing Licensing { get; } = new Licensing();

		public static void Initialize(string dataStorageDirectoryPath, V9Preview3.IOperationService operations, Action<string> onShutdown)
		{
			Integration = new Integration(dataStorageDirectoryPath);
			Operations = operations;
			Notifications = new Notifications();
			shutdown = onShutdown;
		}

		/// <summary>
		/// Asks the host to stop the plug-in.
		/// </summary>
		public static void Shutdown(string reason)
		{
			Log.WarnFormat("Shutdown requested: {0}", reason);
			shutdown?.Invoke(reason);
		}
	}

	/// <summary>
	/// The front's log, written to the console.
	/// </summary>
	public sealed class Log
	{
		public void Info(string message) => Write("INFO", message);
		public void InfoFormat(string format, params object[] args) => Write("INFO", string.Format(format, args));
		public void Warn(string message) => Write("WARN", message);
		public void WarnFormat(string format, params object[] args) => Write("WARN", string.Format(format, args));
		public void Error(string message, Exception exception) => Write("ERROR", message + Environment.NewLine + exception);

		private static void Write(string level, string message) =>
			Console.WriteLine("{0:HH:mm:ss.fff} {1} {2}", DateTime.Now, level, message);
	}

	public sealed class Integration
	{
		private readonly string dataStorageDirectoryPath;

		public Integration(string dataStorageDirectoryPath)
		{
			this.dataStorageDirectoryPath = dataStorageDirectoryPath;
		}

		/// <summary>
		/// The plug-in's own data folder, chosen by the host; created on first use.
		/// </summary>
		public string GetDataStorageDirectoryPath() =>
			System.IO.Directory.CreateDirectory(dataStorageDirectoryPath).FullName;
	}

	/// <summary>
	/// Events of the terminal that the host raises.
	/// </summary>
	public sealed class Notifications
	{
		private readonly Subject<DateTime> cafeSessionOpening = new Subject<DateTime>();

		public IObservable<DateTime> CafeSessionOpening => cafeSessionOpening;

		public void RaiseCafeSessionOpening() => cafeSessionOpening.OnNext(DateTime.Now);
	}

	/// <summary>
	/// Stands for the licence server. It grants no slot: every request is refused.
	/// </summary>
	public sealed class Licensing
	{
		public IDisposable AcquireSlot(int moduleId, Guid clientId)
		{
			throw new Exceptions.InsufficientLicenseException(
				string.Format("No free licence slot for module {0}.", moduleId));
		}
	}
}

namespace Brarovo.Front.Api.Exceptions
{
	public class InsufficientLicenseException : Exception
	{
		public InsufficientLicenseException(string message) : base(message)
		{
		}
	}
}

namespace Brarovo.Front.Api.Attributes
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class PluginLicenseModuleIdAttribute : Attribute
	{
		public PluginLicenseModuleIdAttribute(int moduleId)
		{
			ModuleId = moduleId;
		}

		public int ModuleId { get; }
	}
}
