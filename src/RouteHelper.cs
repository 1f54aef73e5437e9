using System.Diagnostics.CodeAnalysis;

namespace Brarovo.Front.Api.WebServer
{
	/// <summary>
	/// Route helper for route 'Default'
	/// </summary>
	internal class RouteHelper
	{
		/// <summary>
		/// Name under which WebServerPlugin registers the default route.
		/// </summary>
		public const string ApiName = "DefaultApi";

		public string controller { get; set; }
	}

	internal class RouteHelperWithId : RouteHelper
	{
		public object id { get; set; }
	}
}
