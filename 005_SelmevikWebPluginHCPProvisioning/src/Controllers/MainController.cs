/*
 * Declares an MVC controller with no actions of its own, marked with Redirection (Order = 100),
 * TranslationHelper, ResellerDomainAuthorization and SelmevikAntiForgeryToken.
 */
using System.Web.Mvc;
using Selmevik.Web.Plugin.HCP.Provisioning.Helpers.ActionTrail;
using Selmevik.Web.Plugin.Provisioning.Attributes;
using Selmevik.Web.Base.ActionFilters;
using Selmevik.Web.Base.Authorization;
using Selmevik.Web.Base.Validation.ValidationAttributes;

namespace Selmevik.Web.Plugin.HCP.Provisioning.Controllers
{
    [Redirection(Order = 100)]
    [TranslationHelper]
    [ResellerDomainAuthorization]
    [SelmevikAntiForgeryToken]
    public class MainController : Controller
    {
    }
}
