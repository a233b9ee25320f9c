/*
 * Supplies service data for a plugin or a page, each with an overload that takes a theme; the
 * loader attribute's matching flag is obsolete.
 */
namespace Selmevik.Web.Base.Interfaces
{
    public interface ISelmevikServicesProvider
    {
        object FetchPluginSelmevikServices();

        object FetchPluginSelmevikServices(string theme);

        object FetchPageSelmevikServices(string controller, string action);

        object FetchPageSelmevikServices(string controller, string action, string theme);
    }
}
