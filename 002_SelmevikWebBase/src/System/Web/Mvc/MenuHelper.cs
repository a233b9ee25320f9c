 /*
  * Renders a configured menu as nested HTML lists: one of four Menu entry points passes the
  * current route values to MenuHtmlBuilder, which looks up the menu with that ID in AppConfig and
  * renders each item through RenderHtmlRecursive. Each item and child must pass, in order, an
  * optional limiter type named in the interface config, an optional custom limiter, and a theme
  * filter (ShowItemInTheme). The two limiters are loaded at the start of every build and kept in
  * thread-static fields, which the recursive renderer reads, so MenuHtmlBuilder must run before
  * RenderHtmlRecursive. Items become route links, external links or plain text, and the item
  * matching the current route is marked active or current.
  */
 using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Route = System.Web.Routing.Route;
using RouteData = System.Web.Routing.RouteData;
using Selmevik.ActionTrail.Logging;
using Selmevik.Web.Base.Configs;
using Selmevik.Web.Base.Helpers.General;
using Selmevik.Web.Base.Interfaces;
using Selmevik.Web.Base.InterfaceConfigs;
using Configs = Selmevik.Web.Base.Configs;
using InterfaceConfigs = Selmevik.Web.Base.InterfaceConfigs;


namespace System.Web.Mvc
{
    public static class MenuHelper
    {
        /// <summary>
        /// The limiters of the menu being built, one pair per thread, so menus that other requests
        /// build at the same time do not swap them.
        /// </summary>
        [ThreadStatic]
        private static IMenuItemLimiter MenuItemLimiter;
        [ThreadStatic]
        private static IMenuItemLimiter CustomMenuItemLimiter;

        public static string Menu(this HtmlHelper htmlhelper, RouteValueDictionary routeDictionary, string menuID, string themeName, string accountID)
        {

            // The view context is passed as the caller object, which the limiters receive with
            // each item.
            return MenuHtmlBuilder(routeDictionary, menuID, themeName, accountID, htmlhelper.ViewContext.RequestContext, htmlhelper.ViewContext);

        }

        public static string Menu(this HtmlHelper htmlhelper, RouteData routeData, string menuID, string themeName, string accountID)
        {

            // Copies the route values so that adding the area does not change the request's own
            // RouteData.
            RouteValueDictionary rvd = new RouteValueDictionary(routeData.Values);

            // An area registered only in DataTokens is added, but only when the values have no
            // area key in any letter case, so an explicit area value wins.
            if (routeData.DataTokens.ContainsKey("area") && !rvd.Any(item => item.Key.ToLower() == "area"))
                rvd.Add("area", routeData.DataTokens["area"]);

            return MenuHtmlBuilder(rvd, menuID, themeName, accountID, htmlhelper.ViewContext.RequestContext, htmlhelper.ViewContext);

        }

        public static string Menu(this Controller controller, RouteValueDictionary routeDictionary, string menuID, string themeName, string accountID)
        {

            // Here the controller itself is passed to the limiters as the caller object.
            return MenuHtmlBuilder(routeDictionary, menuID, themeName, accountID, controller.ControllerContext.RequestContext, controller);

        }

        /// <summary>
        /// A non-extension entry point for callers that hold a RequestContext but no HtmlHelper or
        /// controller.
        /// </summary>
        public static string Menu(RouteValueDictionary routeDictionary, string menuID, string themeName, string accountID, RequestContext requestContext, object callerObject)
        {
            return MenuHtmlBuilder(routeDictionary, menuID, themeName, accountID, requestContext, callerObject);
        }

        /// <summary>
        /// Builds an assembly-qualified name "Namespace.Class, Assembly" from the MenuItemLimiter
        /// config entry and creates an instance of that type. Type.GetType returns null for a name
        /// it cannot resolve, and any missing config level also yields null, which callers treat as
        /// "no limiting". The type needs a public parameterless constructor for
        /// Activator.CreateInstance.
        /// </summary>
        private static IMenuItemLimiter FetchMenuItemLimiterImplementer()
        {
            if (SelmevikWebBaseInterfaceConfig.Instance != null && SelmevikWebBaseInterfaceConfig.Instance.InterfaceList != null && SelmevikWebBaseInterfaceConfig.Instance.InterfaceList.MenuItemLimiter != null)
            {
                InterfaceConfigs.MenuItemLimiter menuItemLimiter = SelmevikWebBaseInterfaceConfig.Instance.InterfaceList.MenuItemLimiter;

                Type limiterType = Type.GetType(string.Format("{0}.{1}, {2}", menuItemLimiter.ClassNamespace, menuItemLimiter.ClassName, menuItemLimiter.ClassAssembly));
                if (limiterType != null)
                {
                    return (IMenuItemLimiter)Activator.CreateInstance(limiterType);
                }
            }

            return null;
        }

        /// <summary>
        /// Same as FetchMenuItemLimiterImplementer, but reads the CustomMenuItemLimiter config
        /// entry, which gives a second, independent filter.
        /// </summary>
        private static IMenuItemLimiter FetchCustomMenuItemLimiterImplementer()
        {
            if (SelmevikWebBaseInterfaceConfig.Instance != null && SelmevikWebBaseInterfaceConfig.Instance.InterfaceList != null && SelmevikWebBaseInterfaceConfig.Instance.InterfaceList.CustomMenuItemLimiter != null)
            {
                InterfaceConfigs.MenuItemLimiter menuItemLimiter = SelmevikWebBaseInterfaceConfig.Instance.InterfaceList.CustomMenuItemLimiter;

                Type limiterType = Type.GetType(string.Format("{0}.{1}, {2}", menuItemLimiter.ClassNamespace, menuItemLimiter.ClassName, menuItemLimiter.ClassAssembly));
                if (limiterType != null)
                {
                    return (IMenuItemLimiter)Activator.CreateInstance(limiterType);
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the whole menu as one ul string, or an empty string when no menus are configured
        /// or the matching menu is hidden for the theme.
        /// </summary>
        private static string MenuHtmlBuilder(RouteValueDictionary routeDictionary, string menuID, string themeName, string accountID, RequestContext requestContext, object callerObject)
        {
            // If no configured menu has the requested ID, this default-constructed menu is the one
            // rendered.
            Configs.Menu foundMenu = new Configs.Menu();

            // The limiters are reloaded on every call and stored in the thread-static fields, so
            // RenderHtmlRecursive uses the ones loaded for this build.
            MenuItemLimiter = FetchMenuItemLimiterImplementer();

            CustomMenuItemLimiter = FetchCustomMenuItemLimiterImplementer();


            if (AppConfig.Instance == null || AppConfig.Instance.MenusList == null || AppConfig.Instance.MenusList.Count == 0)
            {
                return string.Empty;
            }

            foreach (Configs.Menu menu in AppConfig.Instance.MenusList)
            {
                // The menu ID match is case-sensitive, and only the first match is used.
                if (string.Compare(menu.MenuId, menuID) == 0)
                {
                    foundMenu = menu;
                    if (!ShowItemInTheme(menu.ShowInThemes, menu.ExcludeFromThemes, themeName))
                    {
                        return string.Empty;
                    }

                    break;
                }
            }

            TagBuilder tagBuilder = new TagBuilder("ul");
            tagBuilder.MergeAttribute("id", foundMenu.MenuId);
            tagBuilder.AddCssClass(foundMenu.CssClassName);

            // Each top-level item must pass the standard limiter, then the custom limiter, then
            // the theme filter. Either limiter may set subItems through the ref argument, and that
            // value is passed down to the item's children.
            foreach (Configs.MenuItem menuItem in foundMenu)
            {
                object subItems = null;

                if (MenuItemLimiter == null || MenuItemLimiter.DisplayMenuItem(menuItem, menuID, callerObject, routeDictionary, ref subItems))
                {
                    if (CustomMenuItemLimiter == null || CustomMenuItemLimiter.DisplayMenuItem(menuItem, menuID, callerObject, routeDictionary, ref subItems))
                    {
                        if (ShowItemInTheme(menuItem.ShowInThemes, menuItem.ExcludeFromThemes, themeName))
                        {
                            tagBuilder.InnerHtml += RenderHtmlRecursive(menuItem, routeDictionary, 0, (Dictionary<string, bool>)subItems, requestContext, accountID, themeName, menuID, callerObject);
                        }
                    }
                }
            }

            return tagBuilder.ToString();
        }

        /// <summary>
        /// Builds one li for a menu item. It holds an anchor (or plain text) and a nested ul of the
        /// visible children, and calls itself one level deeper for each child. Level 0 is a
        /// top-level item; this decides between the "active" and "current" classes.
        /// </summary>
        private static string RenderHtmlRecursive(Configs.MenuItem menuItem, RouteValueDictionary routeDictionary, int level, Dictionary<string, bool> subItems, RequestContext requestContext, string accountID, string themeName, string menuID, object callerObject)
        {
            UrlHelper urlHelper = new UrlHelper(requestContext);
            TagBuilder liBuilder = new TagBuilder("li");
            TagBuilder childTagBuilder = new TagBuilder("a");
            TagBuilder childUlBuilder;
            bool hasLink = true;

            if (!string.IsNullOrEmpty(menuItem.CssClass))
            {
                liBuilder.AddCssClass(menuItem.CssClass);
            }

            if (menuItem.AdditionalHTMLAttributesList != null)
            {
                foreach (Configs.AdditionalHTMLAttributes htmlAttribute in menuItem.AdditionalHTMLAttributesList)
                {
                    childTagBuilder.MergeAttribute(htmlAttribute.Name, htmlAttribute.Value);
                }
            }

            // Resource keys get the "MenuRender, " prefix unless they already contain a comma
            // after the first character. For example, theme "Dark" and key "Home" look up
            // "DarkMenuRender, Home" first, then "MenuRender, Home".
            string localizationString = "MenuRender, ";

            if (menuItem.ResourceKey.IndexOf(',') > 0)
            {
                localizationString = string.Empty;
            }

            string globalResource = LocalizationHelpers.GlobalResource(string.Format("{0}{1}{2}", themeName, localizationString, menuItem.ResourceKey));

            if (globalResource == null)
            {
                globalResource = LocalizationHelpers.GlobalResource(string.Format("{0}{1}", localizationString, menuItem.ResourceKey));
            }

            // A route link needs all four of controller, action, assembly and namespace. If any is
            // missing, the item falls through to the external URL or text-only branch.
            if (!string.IsNullOrEmpty(menuItem.Controller) && !string.IsNullOrEmpty(menuItem.Action) &&
                !string.IsNullOrEmpty(menuItem.ControllerAssembly) && !string.IsNullOrEmpty(menuItem.ControllerNamespace))
            {

                var routeArea = string.Empty;

                // The area is taken from the first registered route whose first namespace equals
                // the item's controller namespace. If no route matches, the area stays empty.
                foreach (Route route in RouteTable.Routes)
                {
                    if (route.DataTokens != null && route.DataTokens["namespaces"] != null)
                    {
                        string[] routeNamespace = (string[])route.DataTokens["namespaces"];
                        if (string.Compare(routeNamespace[0], menuItem.ControllerNamespace) == 0)
                        {
                            routeArea = route.DataTokens.ContainsKey("area") ? route.DataTokens["area"].ToString() : string.Empty;
                            break;
                        }
                    }
                }

                // Setting area explicitly, even to an empty string, keeps UrlHelper from reusing
                // the current request's area for this link.
                RouteValueDictionary menuItemRouteValues = new RouteValueDictionary
                {
                    { "area", routeArea }
                };

                // Configured route values are merged in after area, so a configured "area" entry
                // replaces the one found above.
                AddAdditionalRouteValues(menuItem, accountID, routeDictionary, menuItemRouteValues);

                string urlString = string.Copy(urlHelper.Action(menuItem.Action, menuItem.Controller, menuItemRouteValues));
                childTagBuilder.MergeAttribute("href", urlString);
                childTagBuilder.InnerHtml = globalResource;
                // For example, area "Admin", controller "Users" and action "Index" give the id
                // "menuItemAdminUsersIndex".
                liBuilder.MergeAttribute("id", "menuItem" + routeArea + menuItem.Controller + menuItem.Action);
            }
            else if (!string.IsNullOrEmpty(menuItem.ExternalURL))
            {
                string tmpUrlString = string.Copy(menuItem.ExternalURL);

                // When reseller domain rewriting is on in application state, the primary reseller
                // domain in the URL is replaced with the request's root domain as
                // UriHelper.GetRootDomain returns it.
                if (menuItem.UseResellerDomain && HttpContext.Current.Application["ResellerDomainRewriteEnabled"].ToString().ToLowerInvariant() == "true")
                {
                    string actualHost = UriHelper.GetRootDomain(requestContext.HttpContext.Request.Url.AbsoluteUri, 1);
                    string primaryHost = requestContext.HttpContext.Application["PrimaryResellerDomain"].ToString();

                    if (actualHost != primaryHost)
                    {
                        tmpUrlString = tmpUrlString.Replace(primaryHost, actualHost);
                    }
                }

                if (menuItem.AdditionalRouteValuesList != null && menuItem.AdditionalRouteValuesList.Count > 0)
                {
                    foreach (Configs.AdditionalRouteValues rv in menuItem.AdditionalRouteValuesList)
                    {
                        // Only the "{accountID}" route value affects an external URL; all other
                        // values are ignored here.
                        switch (rv.Value)
                        {
                            case "{accountID}":
                                {
                                    // With an accountID the placeholder is replaced. Without one,
                                    // the URL is cut off from the placeholder onwards, so
                                    // "/acc/{accountID}/edit" becomes "/acc/".
                                    tmpUrlString = string.IsNullOrEmpty(accountID) ?
                                        tmpUrlString.Contains("{accountID}") ? tmpUrlString.Remove(tmpUrlString.IndexOf("{accountID}")) : tmpUrlString :
                                        tmpUrlString.Replace("{accountID}", accountID);
                                    break;
                                }
                            default:
                                break;
                        }
                    }
                }


                childTagBuilder.MergeAttribute("href", tmpUrlString);
                childTagBuilder.InnerHtml = globalResource;
                liBuilder.MergeAttribute("id", "menuItem" + menuItem.ResourceKey);
            }
            else
            {
                // An item with neither a route nor a URL is rendered as text only. hasLink =
                // false later drops the anchor tag and keeps just its inner HTML.
                hasLink = false;
                childTagBuilder.MergeAttribute("href", "#a");
                // The text is inserted before the wrapper's last '<', so wrapper "<span></span>"
                // with text "Help" gives "<span>Help</span>".
                childTagBuilder.InnerHtml = string.Compare(menuItem.HTMLWrapper, string.Empty) != 0 ?
                    menuItem.HTMLWrapper.Insert(menuItem.HTMLWrapper.LastIndexOf('<'), globalResource) : globalResource;
                liBuilder.MergeAttribute("id", "menuItem" + menuItem.ResourceKey);
            }

            // Children go through the same limiter, custom limiter and theme gates as top-level
            // items.
            childUlBuilder = new TagBuilder("ul");
            foreach (Configs.MenuItem childMenuItem in menuItem)
            {
                bool showChildMenuItemInTheme = ShowItemInTheme(childMenuItem.ShowInThemes, childMenuItem.ExcludeFromThemes, themeName);
                // Each child gets its own copy of the parent's subItems for the ref argument, so
                // one limiter call's reassignment does not carry over to the next sibling.
                object subMenuItems = subItems;

                if (MenuItemLimiter == null || MenuItemLimiter.DisplayMenuItem(childMenuItem, menuID, callerObject, routeDictionary, ref subMenuItems))
                {
                    if (CustomMenuItemLimiter == null || CustomMenuItemLimiter.DisplayMenuItem(childMenuItem, menuID, callerObject, routeDictionary, ref subMenuItems))
                    {
                        if (showChildMenuItemInTheme)
                        {
                            childUlBuilder.InnerHtml += RenderHtmlRecursive(childMenuItem, routeDictionary, level + 1, subItems, requestContext, accountID, themeName, menuID, callerObject);
                        }
                    }
                }
            }

            // When a menu item is a "Dropdown menu" (has child elements), but no child elements are visible,
            // then it is no longer needed - we need to remove it.
            if (menuItem.Count > 0 && string.IsNullOrEmpty(menuItem.Controller) && string.IsNullOrEmpty(childUlBuilder.InnerHtml))
            {
                return string.Empty;
            }
            else
            {
                if (string.Compare(childUlBuilder.InnerHtml, string.Empty) != 0)
                {
                    // Marks an anchor that has a visible submenu with the "sf-with-ul" class.
                    childTagBuilder.AddCssClass("sf-with-ul");
                }

                // A text-only item (hasLink false) contributes only the anchor's inner HTML, not
                // the a tag.
                liBuilder.InnerHtml += string.Compare(childTagBuilder.InnerHtml, string.Empty) != 0 ?
                                        (hasLink ? childTagBuilder.ToString() : childTagBuilder.InnerHtml) : string.Empty;
                liBuilder.InnerHtml += string.Compare(childUlBuilder.InnerHtml, string.Empty) != 0 ? childUlBuilder.ToString() : string.Empty;

                if (string.Compare(liBuilder.InnerHtml, string.Empty) != 0)
                {
                    bool additionalHighlighted = false;
                    // An item is also highlighted when the current controller and action match one
                    // of its additional highlighted actions, and the current area equals the area
                    // of the first route registered for that action's namespace.
                    foreach (Configs.AdditionalHighlightedAction action in menuItem.AdditionalHighlightedActionsList)
                    {
                        if ((routeDictionary["controller"] != null && string.Compare(routeDictionary["controller"].ToString(), action.Controller) == 0) &&
                            (routeDictionary["action"] != null && string.Compare(routeDictionary["action"].ToString(), action.Action) == 0))
                        {
                            foreach (Route route in RouteTable.Routes)
                            {
                                if (route.DataTokens != null && route.DataTokens["namespaces"] != null)
                                {
                                    string[] routeNamespace = (string[])route.DataTokens["namespaces"];
                                    if (string.Compare(routeNamespace[0], action.ControllerNamespace) == 0)
                                    {
                                        if (route.DataTokens.ContainsKey("area") && routeDictionary["area"] != null && string.Compare(routeDictionary["area"].ToString(), route.DataTokens["area"].ToString()) == 0)
                                        {
                                            additionalHighlighted = true;
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // The && pairs bind first, so this is (controller and action match) or
                    // additionalHighlighted. The area of the item's namespace route must still
                    // equal the current area; a route with no area token never adds the class
                    // here.
                    if ((routeDictionary["controller"] != null && string.Compare(routeDictionary["controller"].ToString(), menuItem.Controller) == 0) &&
                        (routeDictionary["action"] != null && string.Compare(routeDictionary["action"].ToString(), menuItem.Action) == 0) || additionalHighlighted)
                    {
                        foreach (Route route in RouteTable.Routes)
                        {
                            if (route.DataTokens != null && route.DataTokens["namespaces"] != null)
                            {
                                string[] routeNamespace = (string[])route.DataTokens["namespaces"];
                                if (string.Compare(routeNamespace[0], menuItem.ControllerNamespace) == 0)
                                {
                                    if (route.DataTokens.ContainsKey("area") && routeDictionary["area"] != null && string.Compare(routeDictionary["area"].ToString(), route.DataTokens["area"].ToString()) == 0)
                                    {
                                        liBuilder.AddCssClass(level > 0 ? "current" : "active");
                                    }
                                    break;
                                }
                            }
                        }
                    }
                    else if (liBuilder.InnerHtml.Contains("class=\"current\"") || liBuilder.InnerHtml.Contains("class=\"active\""))
                    {
                        liBuilder.AddCssClass("active");
                    }
                    else if (menuItem.ControllerAssembly == "Selmevik.Web.Plugin.Generic" && menuItem.AdditionalRouteValuesList != null)
                    {
                        // Items of the generic plugin assembly are highlighted by page: the first
                        // "pagename" route value configured on the item must equal the current
                        // route's pagename.
                        var additionalRouteValues = menuItem.AdditionalRouteValuesList.Cast<AdditionalRouteValues>().Where(rv => rv.Name == "pagename");

                        if (routeDictionary.ToList().Exists(route => route.Key == "pagename") && additionalRouteValues.Count() > 0 && routeDictionary["pagename"].ToString() == additionalRouteValues.ToArray()[0].Value)
                        {
                            liBuilder.AddCssClass(level > 0 ? "current" : "active");
                        }
                    }
                }

                // An li with nothing inside renders as an empty string, so the parent adds nothing
                // for it.
                return string.Compare(liBuilder.InnerHtml, string.Empty) != 0 ? liBuilder.ToString() : string.Empty;
            }
        }

        /// <summary>
        /// Both arguments are comma-separated theme lists. Entries are trimmed and compared
        /// case-sensitively with themeName. A non-empty show list hides the item for themes not in
        /// it, and the exclude list hides it for themes in it. An exclude entry "true" hides it in
        /// every theme. For example, show "Blue, Red" gives true for "Red" and false for "Green".
        /// </summary>
        private static bool ShowItemInTheme(string themesToShowItIn, string themesToExcludeItFrom, string themeName)
        {
            bool show = true;

            if (!string.IsNullOrEmpty(themesToShowItIn))
            {
                var themesToShowItInList = themesToShowItIn.Split(',').ToList();
                if (!themesToShowItInList.Any(item => item.Trim() == themeName))
                {
                    show = false;
                }
            }

            if (!string.IsNullOrEmpty(themesToExcludeItFrom))
            {
                var themesToExcludeItFromList = themesToExcludeItFrom.Split(',').ToList();
                if (themesToExcludeItFromList.Any(item => item.Trim() == themeName) || themesToExcludeItFromList.Any(item => item.Trim().ToLowerInvariant() == "true"))
                {
                    show = false;
                }
            }

            return show;
        }

        /// <summary>
        /// Turns the item's configured route values into entries of menuItemRouteValues, which is
        /// used for the generated link, replacing existing keys.
        /// </summary>
        private static void AddAdditionalRouteValues(Configs.MenuItem menuItem, string accountID, RouteValueDictionary routeDictionary, RouteValueDictionary menuItemRouteValues)
        {
            if (menuItem.AdditionalRouteValuesList != null && menuItem.AdditionalRouteValuesList.Count > 0)
            {
                foreach (Configs.AdditionalRouteValues rv in menuItem.AdditionalRouteValuesList)
                {
                    string resultRouteValue = string.Empty;
                    bool add = true;
                    switch (rv.Value)
                    {
                        case "{accountID}":
                            {
                                // In this case rv.Value is exactly "{accountID}", so the result is
                                // the accountID, or an empty string when there is none (the cut
                                // starts at index 0).
                                resultRouteValue = string.IsNullOrEmpty(accountID) ?
                                        rv.Value.Contains("{accountID}") ? rv.Value.Remove(rv.Value.IndexOf("{accountID}")) : rv.Value :
                                        rv.Value.Replace("{accountID}", accountID);
                                break;
                            }
                        case "{serviceID}":
                        case "{websiteID}":
                        case "{databaseID}":
                            {
                                // The braces are trimmed to form the key; for example,
                                // "{serviceID}" reads "serviceID" from the current route values. A
                                // missing or empty value leaves the entry out of the link instead
                                // of adding it empty.
                                if (routeDictionary[rv.Value.Trim('{', '}')] != null && !string.IsNullOrEmpty(routeDictionary[rv.Value.Trim('{', '}')].ToString()))
                                {
                                    resultRouteValue = string.Copy(rv.Value.Replace(rv.Value, routeDictionary[rv.Value.Trim('{', '}')].ToString()));
                                }
                                else
                                {
                                    add = false;
                                }

                                break;
                            }
                        // Any other value is passed through literally.
                        default:
                            {
                                resultRouteValue = string.Copy(rv.Value);
                                break;
                            }
                    }

                    if (add)
                    {
                        AdditionalRouteValues rvalue = rv;
                        // Existing keys such as "area" are overwritten, because Add would throw on
                        // a duplicate key.
                        if (menuItemRouteValues.Any(item => item.Key == rvalue.Name))
                        {
                            menuItemRouteValues[rv.Name] = resultRouteValue;
                        }
                        else
                        {
                            menuItemRouteValues.Add(rv.Name, resultRouteValue);
                        }
                    }
                }
            }
        }
    }
}
