using System;

namespace Selmevik.Web.Plugin.HCP.Billing.Interface
{
    /// <summary>
    /// An account's language, split like the framework's culture settings: "de-DE" gives IsoName
    /// "de" and Culture "DE", "zh-Hans-CN" gives "zh-Hans" and "CN", and "de" alone an empty
    /// Culture.
    /// </summary>
    [Serializable]
    public class Language
    {
        public Language(string cultureName)
        {
            var parts = cultureName.Split('-');
            this.IsoName = parts.Length > 2 ? parts[0] + "-" + parts[1] : parts[0];
            this.Culture = parts.Length > 1 ? parts[parts.Length - 1] : string.Empty;
        }

        public string IsoName { get; private set; }

        public string Culture { get; private set; }
    }
}
