using System.Collections;
using Selmevik.Web.Base.Minifiers.Collections;

namespace Selmevik.Web.Base.Minifiers.Settings
{
    /// <summary>
    /// Settings source based on a dictionary of settings
    /// </summary>
    public class SettingsSourceDictionary : ISettingsSource
    {
        /// <summary>
        /// Settings
        /// </summary>
        private readonly NamedIndexedDictionary<ISetting> colSettings;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="col">Collection</param>
        public SettingsSourceDictionary(NamedIndexedDictionary<ISetting> col)
        {
            // The dictionary is held, not copied, so later changes to it show in lookups.
            colSettings = col;
        }

        /// <summary>
        /// Get a configuration setting
        /// </summary>
        /// <param name="settingName">Setting name</param>
        /// <returns>Setting</returns>
        public ISetting Get(string settingName)
        {
            return colSettings[settingName];
        }

        /// <summary>
        /// Get the enumerator of all settings
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            // This yields ISetting values, so SettingsCollection's enumerator passes them through
            // without a lookup.
            return colSettings.Values.GetEnumerator();
        }
    }
}
