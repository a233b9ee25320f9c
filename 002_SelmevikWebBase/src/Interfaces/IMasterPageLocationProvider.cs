namespace Selmevik.Web.Base.Interfaces
{
    /// <summary>
    /// A false return means the provider does not handle this route and the default master page
    /// stays in place.
    /// </summary>
    public interface IMasterPageLocationProvider
    {
        /// <summary>
        /// Returns the new master page location for a given controller, action and area.
        /// </summary>
        /// <param name="controller">The name of the controller to search for.</param>
        /// <param name="action">The name of the action to search for.</param>
        /// <param name="area">The name of the area (if none specified empty string) to search for.</param>
        /// <param name="location">This variable holds the new master page location after the method returns sucessfully (true).
        /// If the method returns unsucessfully (false) this variable is left untouched and does not need to be checked.</param>
        /// <returns>True if the provider can handle the given controller, action and area, false otherwise.</returns>
        bool FetchMasterPageLocation(string controller, string action, string area, out string location);
    }
}
