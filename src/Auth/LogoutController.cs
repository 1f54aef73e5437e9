/*
 * Logs a client out through SlotsManager.Logout on GET, POST or PUT. It uses an explicit Guid id
 * when one is given, and otherwise the key that Validator.FindKey reads from the request.
 */
using System;
using System.Net.Http;
using System.Web.Http;

namespace Brarovo.Front.Api.WebServer.Auth
{
    public sealed class LogoutController : ApiController
    {
        internal static SlotsManager Slots;

        /// <summary>
        /// With no id, the key is read from the request and handed to the matching Guid overload.
        /// Unlike those overloads, these actions are not marked AllowAnonymous, so authorization
        /// filters still apply to them.
        /// </summary>
        public HttpResponseMessage Get()
        {
            var clientId = Validator.FindKey(Request);

            return Get(clientId);
        }

        public HttpResponseMessage Post()
        {
            var clientId = Validator.FindKey(Request);

            return Post(clientId);
        }

        public HttpResponseMessage Put()
        {
            var clientId = Validator.FindKey(Request);

            return Put(clientId);
        }

        [AllowAnonymous]
        public HttpResponseMessage Get(Guid id)
        {
            return Slots.Logout(id, Request);
        }

        [AllowAnonymous]
        public HttpResponseMessage Post(Guid id)
        {
            return Slots.Logout(id, Request);
        }

        [AllowAnonymous]
        public HttpResponseMessage Put(Guid id)
        {
            return Slots.Logout(id, Request);
        }
    }
}
