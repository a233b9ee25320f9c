/*
 * Sets the request thread's culture and UI culture before each decorated action. The default
 * language from the app configuration is the starting point, or en-US when no language is marked
 * default. A culture object kept in the session replaces that default, and a name that cannot be
 * resolved falls back to en-US. When InterfaceImplementer is set, a provider type named in the
 * interface configuration is created by reflection. Its culture overrides the rest and is written
 * back to the session under the same key, so later requests in that session start from it.
 */
namespace Selmevik.Web.Base.ActionFilters
{
    using System;
    using System.Globalization;
    using System.Threading;
    using System.Web;
    using System.Web.Mvc;
    using Selmevik.Web.Base.ActionTrail;
    using Selmevik.Web.Base.Configs;
    using Selmevik.Web.Base.Helpers.General;
    using Selmevik.Web.Base.Interfaces;
    using Selmevik.Web.Base.InterfaceConfigs;

    public class InternationalizationAttribute : ActionFilterAttribute
    {
        /// <summary>
        /// When true, a configured internationalization provider has the final say over the
        /// culture; when false, only the session and the configuration decide.
        /// </summary>
        public bool InterfaceImplementer
        {
            get;
            set;
        }

        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            // Holds two slots, the language and the culture part; these values stay when no
            // language in LanguagesList is marked default.
            var language = new string[] { "en", "US" };

            foreach (Language lang in AppConfig.Instance.LanguagesList)
            {
                if (lang.Default)
                {
                    // A three-part name keeps its first two parts as the language: "zh-Hans-CN"
                    // gives "zh-Hans" and "CN". "de-DE" gives "de" and "DE", and "de" alone gives
                    // "de" and an empty culture part.
                    var parsedLanguage = lang.Name.Split('-');
                    if (parsedLanguage.Length > 2)
                    {
                        language[0] = parsedLanguage[0] + "-" + parsedLanguage[1];
                        language[1] = parsedLanguage[2];
                    }
                    else
                    {
                        language = new string[] { parsedLanguage[0], parsedLanguage.Length > 1 ? parsedLanguage[1] : string.Empty };
                    }

                    // Only the first language marked default is used.
                    break;
                }
            }

            try
            {
                // A SelmevikCultureInfo stored in the session overrides the configured default. Any
                // failure here is logged, and the earlier values are kept.
                if (filterContext.HttpContext.Session != null && filterContext.HttpContext.Session["SessionAccountLanguages"] != null)
                {
                    SelmevikCultureInfo selmevikCultureInfo = filterContext.HttpContext.Session["SessionAccountLanguages"] as SelmevikCultureInfo;

                    if (selmevikCultureInfo != null)
                    {
                        language[0] = selmevikCultureInfo.Language;
                        language[1] = selmevikCultureInfo.Culture;
                    }
                }
            }
            catch (Exception exception)
            {
                WebBaseLogger.LogWebBaseException(exception);
            }

            try
            {
                // An empty culture part means only a language was found, e.g. "de", and
                // CreateSpecificCulture turns such a neutral name into a specific culture.
                if (language.Length < 2 || string.IsNullOrEmpty(language[1]))
                {
                    Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture(language[0].ToLower());
                    Thread.CurrentThread.CurrentUICulture = CultureInfo.CreateSpecificCulture(language[0].ToLower());
                }
                else
                {
                    // Both parts are joined with a hyphen, so "zh-Hans" and "CN" give
                    // "zh-Hans-CN"; a name GetCultureInfo does not know throws and lands in the
                    // fallback below.
                    Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo(string.Format("{0}-{1}", language[0], language[1]));
                    Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(string.Format("{0}-{1}", language[0], language[1]));
                }
            }
            catch
            {
                // Any failure in either branch, including a null language part, leaves the thread
                // on en-US.
                Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("en-US");
                Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("en-US");
            }

            if (this.InterfaceImplementer)
            {
                try
                {
                    InternationalizationProvider internationalizationProvider = SelmevikWebBaseInterfaceConfig.Instance.InterfaceList.InternationalizationProvider;

                    if (internationalizationProvider != null)
                    {
                        // The type is looked up by assembly-qualified name, e.g. namespace "A.B",
                        // class "P" and assembly "A" give "A.B.P, A"; an unknown name yields null,
                        // and the provider step is skipped.
                        Type internationalizationProviderType = Type.GetType(string.Format("{0}.{1}, {2}", internationalizationProvider.ClassNamespace, internationalizationProvider.ClassName, internationalizationProvider.ClassAssembly));
                        if (internationalizationProviderType != null)
                        {
                            // The provider needs a public parameterless constructor; a type that
                            // does not implement IInternationaliazationProvider throws on the cast
                            // and is logged below.
                            IInternationaliazationProvider provider = (IInternationaliazationProvider)Activator.CreateInstance(internationalizationProviderType);
                            if (provider != null)
                            {
                                CultureInfo cultureInfo = provider.FetchCultureInfo();
                                Thread.CurrentThread.CurrentCulture = cultureInfo;
                                Thread.CurrentThread.CurrentUICulture = cultureInfo;
                                // The name is split the same way as the configured default, so
                                // "zh-Hans-CN" is stored as "zh-Hans" and "CN" and is rebuilt into
                                // the same name by the session branch on the next request.
                                var cultureParts = cultureInfo.Name.Split('-');
                                if (cultureParts.Length > 2)
                                {
                                    filterContext.HttpContext.Session["SessionAccountLanguages"] = new SelmevikCultureInfo() { Language = cultureParts[0] + "-" + cultureParts[1], Culture = cultureParts[2] };
                                }
                                else
                                {
                                    filterContext.HttpContext.Session["SessionAccountLanguages"] = new SelmevikCultureInfo() { Language = cultureParts[0], Culture = cultureParts.Length > 1 ? cultureParts[1] : string.Empty };
                                } 
                                return;
                            }
                        }
                    }
                }
                catch (Exception exception)
                {
                    // A failure before the provider's culture is set leaves the culture chosen
                    // above in place.
                    WebBaseLogger.LogWebBaseException(exception);
                }
            }
        }
    }
}
