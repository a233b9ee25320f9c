using System.Web.Mvc;
using Microsoft.IdentityModel.Web;
using Selmevik.Web.Base.Authorization;

namespace Selmevik.Web.Controllers
{
    public class HomeController : Controller
    {
        /// <summary>
        /// Ends the application's sign-in and session, then sends the browser to the issuer's
        /// sign-out.
        /// </summary>
        public ActionResult SignOut()
        {
            Global.Handler.Application_LogOut();
            FederatedAuthentication.SessionAuthenticationModule.DeleteSessionTokenCookie();
            this.Session.Abandon();
            return this.Redirect(ResellerSignoutHelper.CreateSignoutRequestMessage(this.Request.Url.AbsoluteUri).WriteQueryString());
        }
    }
}
