/*
 * Decides whether a menu item shows; the ref returnObject lets the implementer replace the
 * caller's value.
 */
using Selmevik.Web.Base.Configs;
using System.Web.Routing;

namespace Selmevik.Web.Base.Interfaces
{
    public interface IMenuItemLimiter
    {
        bool DisplayMenuItem(MenuItem menuItem, string menuID, object callerObject, RouteValueDictionary routeValueDictionary, ref object returnObject);
    }
}
