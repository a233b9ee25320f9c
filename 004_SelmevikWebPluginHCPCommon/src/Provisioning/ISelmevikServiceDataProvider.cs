/*
 * Declares how to look up a service's data by name, optionally for a given provisioning
 * description.
 */
namespace Selmevik.Web.Plugin.HCP.Common.Provisioning
{
    public interface ISelmevikServiceDataProvider
    {
        SelmevikService FetchServiceData(string serviceName, string provisioningDescriptionID);
        
        SelmevikService FetchServiceData(string serviceName);
    }
}
