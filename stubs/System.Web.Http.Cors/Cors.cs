// Replacement for ASP.NET Web API CORS (System.Web.Http.Cors, not served by a registry): the
// attribute that holds the allowed origins, headers and methods, and EnableCors, which adds a
// message handler that answers preflight requests and puts the CORS headers on responses.
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http.Cors;

namespace System.Web.Http.Cors
{
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
	public sealed class EnableCorsAttribute : Attribute
	{
		/// <param name="origins">Comma-separated origins, or "*" for any.</param>
		/// <param name="headers">Comma-separated request headers, or "*" for any.</param>
		/// <param name="methods">Comma-separated methods, or "*" for any.</param>
		public EnableCorsAttribute(string origins, string headers, string methods)
		{
			Origins = Split(origins);
			Headers = Split(headers);
			Methods = Split(methods);
		}

		public bool SupportsCredentials { get; set; }

		internal string[] Origins { get; }
		internal string[] Headers { get; }
		internal string[] Methods { get; }

		private static string[] Split(string values) =>
			(values ?? string.Empty).Split(',').Select(v => v.Trim()).Where(v => v.Length != 0).ToArray();
	}

	internal sealed class CorsMessageHandler : DelegatingHandler
	{
		private readonly EnableCorsAttribute policy;

		public CorsMessageHandler(EnableCorsAttribute policy)
		{
			this.policy = policy;
		}

		protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
		{
			var origin = Single(request, "Origin");
			if (origin == null)
				return await base.SendAsync(request, cancellationToken);

			var allowed = policy.Origins.Contains("*") || policy.Origins.Contains(origin, StringComparer.OrdinalIgnoreCase);
			var requestedMethod = Single(request, "Access-Control-Request-Method");
			if (request.Method == HttpMethod.Options && requestedMethod != null)
			{
				if (!allowed || !(policy.Methods.Contains("*") || policy.Methods.Contains(requestedMethod, StringComparer.OrdinalIgnoreCase)))
					return request.CreateErrorResponse(HttpStatusCode.BadRequest, "The origin or method is not allowed.");

				var preflight = request.CreateResponse(HttpStatusCode.OK);
				AddOriginHeaders(preflight, origin);
				preflight.Headers.Add("Access-Control-Allow-Methods", policy.Methods.Contains("*") ? requestedMethod : string.Join(",", policy.Methods));
				var requestedHeaders = Single(request, "Access-Control-Request-Headers");
				var headers = policy.Headers.Contains("*") ? requestedHeaders : string.Join(",", policy.Headers);
				if (!string.IsNullOrEmpty(headers))
					preflight.Headers.Add("Access-Control-Allow-Headers", headers);
				return preflight;
			}

			var response = await base.SendAsync(request, cancellationToken);
			if (allowed)
				AddOriginHeaders(response, origin);
			return response;
		}

		/// <summary>
		/// A credentialed answer names the origin, since browsers reject "*" with credentials.
		/// </summary>
		private void AddOriginHeaders(HttpResponseMessage response, string origin)
		{
			var any = policy.Origins.Contains("*") && !policy.SupportsCredentials;
			response.Headers.Add("Access-Control-Allow-Origin", any ? "*" : origin);
			if (policy.SupportsCredentials)
				response.Headers.Add("Access-Control-Allow-Credentials", "true");
		}

		private static string Single(HttpRequestMessage request, string header) =>
			request.Headers.TryGetValues(header, out var values) ? values.FirstOrDefault() : null;
	}
}

namespace System.Web.Http
{
	public static class CorsHttpConfigurationExtensions
	{
		public static void EnableCors(this HttpConfiguration httpConfiguration, EnableCorsAttribute defaultPolicy)
		{
			httpConfiguration.MessageHandlers.Add(new CorsMessageHandler(defaultPolicy));
		}
	}
}
