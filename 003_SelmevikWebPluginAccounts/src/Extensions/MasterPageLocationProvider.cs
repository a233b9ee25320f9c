/*
 * Resolves the master page location for a controller, action and area through a shared fetcher,
 * passing this plugin's config file name and assembly location and returning the fetcher's result
 * and out value as they are.
 */
using Selmevik.Web.Base.Interfaces;
using Selmevik.Web.Plugin.HCP.Provisioning.Helpers;


namespace Selmevik.Web.Plugin.Accounts.Extensions
{
    public class MasterPageLocationProvider : IMasterPageLocationProvider
    {
        public bool FetchMasterPageLocation(string controller, string action, string area, out string location)
        {            
            return MasterPageLocationFetcher.FetchMasterPageLocation(controller, action, area, out location, "Selmevik.Web.Plugin.Accounts.dll.config", System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
        }
    }
}
