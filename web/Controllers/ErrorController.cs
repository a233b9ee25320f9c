using System.Web.Mvc;

namespace Selmevik.Web.Controllers
{
    /// <summary>
    /// The pages the global event handler redirects to when a request fails.
    /// </summary>
    public class ErrorController : Controller
    {
        public ActionResult NotEnoughPrivileges()
        {
            return this.View();
        }

        public ActionResult NotFound()
        {
            return this.View();
        }

        public ActionResult Unknown()
        {
            return this.View();
        }
    }
}
