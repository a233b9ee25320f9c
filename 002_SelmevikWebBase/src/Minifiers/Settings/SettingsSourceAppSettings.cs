using System.Configuration;
using System.Collections;

namespace Selmevik.Web.Base.Minifiers.Settings
{
    /// <summary>
    /// Settings source based on the AppSettings
    /// </summary>
    public class SettingsSourceAppSettings : ISettingsSource
    {
        /// <summary>
        /// Get a configuration setting
        /// </summary>
        /// <param name="field">Field name</param>
        /// <returns>Setting</returns>
        public ISetting Get(string field)
        {
            // Always returns a pair, even for a missing key, whose Value is then null.
            return new SettingsNameValuePair { Name = field, Value = ConfigurationManager.AppSettings[field] };
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            // Yields key names only; SettingsCollection looks each one up.
            return ConfigurationManager.AppSettings.GetEnumerator();
        }
    }
}
