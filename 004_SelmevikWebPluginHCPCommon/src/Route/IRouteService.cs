/*
 * Exposes the current request's route values as strings.
 */
namespace Selmevik.Web.Plugin.HCP.Common.Route
{
    public interface IRouteService
    {
        string GetControllerName();
        string GetAreaName();
        string GetActionName();
        string GetAccountId();
    }
}
