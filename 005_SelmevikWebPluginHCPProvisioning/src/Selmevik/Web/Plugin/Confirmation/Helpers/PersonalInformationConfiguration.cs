using System;
using System.Globalization;
using Selmevik.Web.Base.Configs;

namespace Selmevik.Web.Plugin.Confirmation.Helpers
{
    /// <summary>
    /// How a reseller's customers confirm their personal information, read from the custom
    /// attributes of a plug-in setting:
    /// <code>
    /// &lt;pluginSetting name="PersonalInformationConfiguration"&gt;
    ///   &lt;pluginSettingCustomAttributeList&gt;
    ///     &lt;pluginSettingCustomAttribute name="ConfirmationIntervalInDays" value="365" /&gt;
    ///     &lt;pluginSettingCustomAttribute name="MaxNumberOfRejections" value="3" /&gt;
    ///     ...
    /// </code>
    /// A missing attribute is 0 or false; an interval of 0 asks for no confirmation.
    /// </summary>
    public class PersonalInformationConfiguration
    {
        internal PersonalInformationConfiguration(PluginSetting setting)
        {
            if (setting == null || setting.PluginSettingCustomAttributeList == null)
            {
                return;
            }

            foreach (PluginSettingCustomAttribute attribute in setting.PluginSettingCustomAttributeList)
            {
                switch (attribute.Name)
                {
                    case "ConfirmationIntervalInDays":
                        this.ConfirmationIntervalInDays = int.Parse(attribute.Value, CultureInfo.InvariantCulture);
                        break;
                    case "MaxNumberOfRejections":
                        this.MaxNumberOfRejections = int.Parse(attribute.Value, CultureInfo.InvariantCulture);
                        break;
                    case "TerminateAccountWhenDeclineNumReached":
                        this.TerminateAccountWhenDeclineNumReached = bool.Parse(attribute.Value);
                        break;
                    case "HideDeclineButton":
                        this.HideDeclineButton = bool.Parse(attribute.Value);
                        break;
                    case "ConfirmOnPageLoad":
                        this.ConfirmOnPageLoad = bool.Parse(attribute.Value);
                        break;
                }
            }
        }

        /// <summary>
        /// Days after the last confirmation before the customer has to confirm again.
        /// </summary>
        public int ConfirmationIntervalInDays { get; private set; }

        public int MaxNumberOfRejections { get; private set; }

        public bool TerminateAccountWhenDeclineNumReached { get; private set; }

        public bool HideDeclineButton { get; private set; }

        /// <summary>
        /// Opening the page confirms at once, without asking.
        /// </summary>
        public bool ConfirmOnPageLoad { get; private set; }
    }
}
