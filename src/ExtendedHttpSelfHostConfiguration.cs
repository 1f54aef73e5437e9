using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Web.Http.SelfHost;
using System.Web.Http.SelfHost.Channels;

namespace Brarovo.Front.Api.WebServer
{
	/// <summary>
	/// Self-hosted HTTP configuration with optional HTTPS mode.
	/// </summary>
	internal class ExtendedHttpSelfHostConfiguration : HttpSelfHostConfiguration
	{
		public ExtendedHttpSelfHostConfiguration(string baseAddress)
			: base(baseAddress)
		{
		}

		public ExtendedHttpSelfHostConfiguration(System.Uri baseAddress)
			: base(baseAddress)
		{
		}

		/// <summary>
		/// How long the server may take to send a response and to receive a request.
		/// </summary>
		public System.TimeSpan SendTimeout { get; set; }

		public System.TimeSpan ReceiveTimeout { get; set; }

		/// <summary>
		/// An https base address needs Transport security on the binding; otherwise the binding
		/// stays plain HTTP and does not match the address.
		/// </summary>
		protected override BindingParameterCollection OnConfigureBinding(HttpBinding httpBinding)
		{
			if (this.BaseAddress.Scheme == System.Uri.UriSchemeHttps)
			{
				httpBinding.Security.Mode = HttpBindingSecurityMode.Transport;
			}

			httpBinding.SendTimeout = SendTimeout;
			httpBinding.ReceiveTimeout = ReceiveTimeout;
			return base.OnConfigureBinding(httpBinding);
		}
	}
}
