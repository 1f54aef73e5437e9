/*
 * Routes GET, POST and PUT alike to SlotsManager.Login with the integer id and the request, and
 * returns its response unchanged.
 */
using System.Net.Http;
using System.Web.Http;

namespace Brarovo.Front.Api.WebServer.Auth
{
    public sealed class LoginController : ApiController
    {
        /// <summary>
        /// Shared by every request. It must be assigned before any action runs, because each action
        /// dereferences it.
        /// </summary>
        internal static SlotsManager Slots;

        [AllowAnonymous]
        public HttpResponseMessage Get(int id)
        {
            return Slots.Login(id, Request);
        }

        [AllowAnonymous]
        public HttpResponseMessage Post(int id)
        {
            return Slots.Login(id, Request);
        }

        [AllowAnonymous]
        public HttpResponseMessage Put(int id)
        {
            return Slots.Login(id, Request);
        }
    }
}
