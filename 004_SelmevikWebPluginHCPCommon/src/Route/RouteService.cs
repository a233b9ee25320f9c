/*
 * Reads the account ID, area, controller and action from the current HTTP request's routing data
 * on every call, so HttpContext.Current must be set.
 */
using System.Web;
using System.Web.Routing;

namespace Selmevik.Web.Plugin.HCP.Common.Route
{
    internal class RouteService : IRouteService
    {
        private const string accountId = "accountID";
        private const string area = "area";
        private const string controller = "controller";
        private const string action = "action";

        private RouteData getRouteData()
        {
            return HttpContext.Current.Request.RequestContext.RouteData;
        }

        public string GetAccountId()
        {
            // A missing route value makes ToString throw NullReferenceException.
            return getRouteData().Values[accountId].ToString();
        }

        public string GetActionName()
        {
            return getRouteData().Values[action].ToString();
        }

        public string GetAreaName()
        {
            // The area is read from the route's data tokens, not its route values.
            return getRouteData().DataTokens[area].ToString();
        }

        public string GetControllerName()
        {
            return getRouteData().Values[controller].ToString();
        }
    }
}
