/*
 * Builds HTML fragments for a jQuery File Tree browser over an account's hosted files, and derives
 * folder paths for the account's web root. The files are not read from disk: they are provisioning
 * services reached through the core API. Each method reads the account ID, area, controller and
 * action from the route data and uses them to fetch service definitions (root folder, folder,
 * file), whose names and property keys drive all the lookups and filtering. FolderList is called
 * for each tree request and calls itself to reopen the folders along a previously selected path,
 * using IsFilenameValid to hide forbidden file names. GetPublicHtmlFolderPath builds on
 * GetAccountRootFolderPath.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Selmevik.Web.Base;
using Selmevik.Web.Plugin.HCP.Provisioning.Helpers;
using Microsoft.JScript;
using Selmevik.Web.Plugin.HCP.Provisioning.Helpers.ActionTrail;

namespace Selmevik.Web.Plugin.HCP.Provisioning
{
    /// <summary>
    /// Holds only static methods and no fields, so each call fetches its own core service channel
    /// and service definitions.
    /// </summary>
    public class FileManager
    {
        /// <summary>
        /// Returns root + separator + hostname + "public_html". The separator is '/' when the root
        /// folder path contains a forward slash, and otherwise '\\' if it contains a backslash. For
        /// example, root "/srv/acct1" and hostname "example.com" give
        /// "/srv/acct1/example.com/public_html". An empty root, or one with neither separator, is
        /// returned unchanged, so callers get an empty string when no root folder service exists.
        /// </summary>
        public static string GetPublicHtmlFolderPath(System.Web.Routing.RouteData routeData, string hostname)
        {
            //Fethcing Root Folder 
            string Httpdocs = FileManager.GetAccountRootFolderPath(routeData);
            if (!string.IsNullOrEmpty(Httpdocs))
            {
                if (Httpdocs.IndexOf('/') != -1)
                {
                    return Httpdocs + "/" + hostname + "/public_html";
                }
                else
                {
                    if (Httpdocs.IndexOf('\\') != -1)
                    {
                        return Httpdocs + "\\" + hostname + "\\public_html";
                    }
                }
            }
            return Httpdocs;
        }

        /// <summary>
        /// Looks up the account's root folder service by the path and name from the "RootFolder
        /// Simple Service" definition, then joins the first match's folder-path and name properties
        /// with '/'. Returns an empty string when no service is found.
        /// </summary>
        public static string GetAccountRootFolderPath(System.Web.Routing.RouteData routeData)
        {
            string RootFolder = string.Empty;
            Selmevik.Web.Plugin.ServiceReferences.CoreAPI.ICoreApi Service = Selmevik.Web.Plugin.ServiceReferences.SelmevikServiceChannelManager.GetCoreService();
            // The accountID, controller and action route values and the area data token must all
            // be present: ToString on a missing one throws, and with no try block here the
            // exception reaches the caller.
            string ProvisioningDescriptionID = SelmevikServicesManager.FetchProvisioningDescriptionID(routeData.Values["accountID"].ToString());
            Selmevik.Web.Plugin.ServiceReferences.CoreAPI.ServiceSearchCriteria[] ServiceSearchCriteriaArray = new Selmevik.Web.Plugin.ServiceReferences.CoreAPI.ServiceSearchCriteria[1];            
            SelmevikServices FetchedRootFolderServiceData = SelmevikServicesManager.FetchServiceData("RootFolder Simple Service", ProvisioningDescriptionID, routeData.DataTokens["area"].ToString(), routeData.Values["controller"].ToString(), routeData.Values["action"].ToString());            
            ServiceSearchCriteriaArray[0] = new Selmevik.Web.Plugin.ServiceReferences.CoreAPI.ServiceSearchCriteria()
            {
                ParentService = null,
                ServicePath = FetchedRootFolderServiceData.Path,
                ServiceName = FetchedRootFolderServiceData.ServiceName
            };
            Selmevik.Web.Plugin.ServiceReferences.CoreAPI.ProvisioningService[] services = Service.FindServicesByPath(ServiceSearchCriteriaArray, null, routeData.Values["accountID"].ToString(), "", true);
            // Narrows the found services to those of the package selected for this route; the
            // first one left is taken as the root folder.
            services = PackageSelectHelper.FilterServicesToSelectedPackage(routeData, services);
            if (services.Length > 0)
            {
                Selmevik.Web.Plugin.ServiceReferences.CoreAPI.ProvisioningService rootFolder = services.First();
                // ServiceProperties maps the logical keys "FolderPath" and "Name" to the service's
                // own property names, and First throws if the service lacks either property. For
                // example, FolderPath "/srv" and Name "acct1" give "/srv/acct1".
                RootFolder = rootFolder.properties.First(item => item.Name == FetchedRootFolderServiceData.ServiceProperties["FolderPath"]).propStringValue + "/" + rootFolder.properties.First(item => item.Name == FetchedRootFolderServiceData.ServiceProperties["Name"]).propStringValue;
            }

            return RootFolder;
        }

        /// <summary>
        /// Returns the &lt;ul&gt; markup for one tree request. Each link's rel holds
        /// "physicalId*displayPath", and dir arrives in that form (escaped), or as "/" on the very
        /// first request. With current null, a request for a specific folder, or for
        /// lastNonDirectID, returns just that level's children. Otherwise the whole path in
        /// oldFolder is reopened from the root down: count is the depth reached so far, and current
        /// is the folder ID when recursing. Any failure inside the try block is logged and yields
        /// an empty string.
        /// </summary>
        public static string FolderList(string dir, string cnt, string current, string oldFolder, string lastNonDirectID, string rootID, bool rootIsDirectProvisioningService, string FileSystemBrowserRoot, System.Web.Routing.RouteData RouteData, bool displayFiles, List<string> ForbiddenFilenameList)
        {
            // Unescaping runs on every call, including the recursive ones, which pass an unescaped
            // rel value.
            dir = GlobalObject.unescape(dir);
            string Response = "";
            string textToShow;
            int count;
            int allCount;
            Selmevik.Web.Plugin.ServiceReferences.CoreAPI.ProvisioningService directService = null, lastSvc = null;
            Selmevik.Web.Plugin.ServiceReferences.CoreAPI.ProvisioningService[] services = null;
            List<Selmevik.Web.Plugin.ServiceReferences.CoreAPI.ProvisioningService> list;
            list = new List<Selmevik.Web.Plugin.ServiceReferences.CoreAPI.ProvisioningService>();
            List<string> folderArray = new List<string>();

            // count indexes the segments of oldFolder. int.Parse runs before the try block, so a
            // non-numeric value throws to the caller.
            if (cnt == null)
                count = 0;
            else
                count = int.Parse(cnt);            

            string[] dirPath;
            
            // The first request passes "/", which becomes the sentinel "***" so it never equals a
            // real service ID, and the display path starts as "root/". Other values are split at
            // '*': "42*root/site/" gives ID "42" and display path "root/site/". A value without
            // '*' makes dirPath[1] throw before the try block.
            if (dir == "/")
            {
                dir = "***";
                textToShow = "root/";
            }
            else
            {
                dirPath = dir.Split('*');
                dir = dirPath[0];
                textToShow = dirPath[1];
            }
            try
            {

                Selmevik.Web.Plugin.ServiceReferences.CoreAPI.ICoreApi Service = Selmevik.Web.Plugin.ServiceReferences.SelmevikServiceChannelManager.GetCoreService();
                string ProvisioningDescriptionID = SelmevikServicesManager.FetchProvisioningDescriptionID(RouteData.Values["accountID"].ToString());
                // The folder and file definitions supply the service names that classify each
                // child and the property keys for their display names.
                SelmevikServices FetchedFolderServiceData = SelmevikServicesManager.FetchServiceData("Folder Simple Service", ProvisioningDescriptionID, RouteData.DataTokens["area"].ToString(), RouteData.Values["controller"].ToString(), RouteData.Values["action"].ToString());
                SelmevikServices FetchedFileServiceData = SelmevikServicesManager.FetchServiceData("File Simple Service", ProvisioningDescriptionID, RouteData.DataTokens["area"].ToString(), RouteData.Values["controller"].ToString(), RouteData.Values["action"].ToString());

                // lastSvc is passed as the context for every direct-service lookup below.
                lastSvc = Service.GetServiceById(lastNonDirectID, RouteData.Values["accountID"].ToString());

                if (current == null)
                {
                    // Expands a single folder the user clicked: it resolves the folder by ID,
                    // lists its direct children and returns only that level.
                    if (string.Compare(dir, "***") != 0 && string.Compare(dir, lastNonDirectID) != 0)
                    {
                        directService = Service.GetDirectProvisioningServiceById(dir, FetchedFolderServiceData.ServiceName, RouteData.Values["accountID"].ToString(), lastSvc);
                        services = Service.ListExistingDirectProvisioningServices(out allCount, directService, RouteData.Values["accountID"].ToString(), 0, 0, null, false);
                        list = services.ToList();
                        // Without files, every child whose service name differs from the folder
                        // service name is dropped, leaving folders only.
                        if (!displayFiles)
                            list.RemoveAll(s => string.Compare(s.name.ToLower(), FetchedFolderServiceData.ServiceName.ToLower()) != 0);
                        
                        Response += "<ul class=\"jqueryFileTree\" style=\"display: none;\">\n";

                        foreach (Selmevik.Web.Plugin.ServiceReferences.CoreAPI.ProvisioningService Svc in list)
                        {
                            // Service names are compared case-insensitively through ToLower;
                            // children that are neither folders nor files produce no markup.
                            if (string.Compare(Svc.name.ToLower(), FetchedFolderServiceData.ServiceName.ToLower()) == 0)
                            {
                                string name = Svc.properties.FirstOrDefault(p => p.Name == FetchedFolderServiceData.ServiceProperties["Name"]).propStringValue;
                                Response += "\t<li class=\"directory collapsed\"><a href=\"#\" rel=\"" + HttpUtility.HtmlEncode(Svc.physicalId + "*" + textToShow + name + "/") + "\">" + HttpUtility.HtmlEncode(name) + "</a></li>\n";
                            }
                            else if (string.Compare(Svc.name.ToLower(), FetchedFileServiceData.ServiceName.ToLower()) == 0)
                            {
                                string name = Svc.properties.FirstOrDefault(p => p.Name == FetchedFileServiceData.ServiceProperties["Name"]).propStringValue;

                                // A null or empty forbidden list shows every file; otherwise
                                // IsFilenameValid must accept the name.
                                if (!(ForbiddenFilenameList != null && ForbiddenFilenameList.Count >= 1) || IsFilenameValid(ForbiddenFilenameList, name))
                                {
                                    // The CSS class uses the text after the last dot: "a.tar.gz"
                                    // gives "gz", and a name with no dot uses the whole name. File
                                    // rel values also end with '/'.
                                    string[] file = name.Split('.');
                                    string ext = file[file.Length - 1];
                                    Response += "\t<li class=\"file ext_" + HttpUtility.HtmlEncode(ext) + "\"><a href=\"#\" rel=\"" + HttpUtility.HtmlEncode(Svc.physicalId + "*" + textToShow + name + "/") + "\">" + HttpUtility.HtmlEncode(name) + "</a></li>\n";
                                }
                            }
                        }

                        Response += "</ul>";
                        return Response;
                    }
                    else if (string.Compare(dir, lastNonDirectID) == 0)
                    {
                        // Handles clicks on the root node, whose rel carries lastNonDirectID. The
                        // root is resolved as a direct provisioning service or as a plain service,
                        // depending on rootIsDirectProvisioningService, and its children are
                        // listed like a folder's.
                        if (rootIsDirectProvisioningService)
                            directService = Service.GetDirectProvisioningServiceById(rootID, FetchedFolderServiceData.ServiceName, RouteData.Values["accountID"].ToString(), lastSvc);
                        else
                            directService = Service.GetServiceById(rootID, RouteData.Values["accountID"].ToString());
                      
                        services = Service.ListExistingDirectProvisioningServices(out allCount, directService, RouteData.Values["accountID"].ToString(), 0, 0, null, false);
                        list = services.ToList();

                        if (!displayFiles)
                            list.RemoveAll(s => string.Compare(s.name.ToLower(), FetchedFolderServiceData.ServiceName.ToLower()) != 0);

                        Response += "<ul class=\"jqueryFileTree\" style=\"display: none;\">\n";
                        foreach (Selmevik.Web.Plugin.ServiceReferences.CoreAPI.ProvisioningService Svc in list)
                        {
                            if (string.Compare(Svc.name.ToLower(), FetchedFolderServiceData.ServiceName.ToLower()) == 0)
                            {
                                string name = Svc.properties.FirstOrDefault(p => p.Name == FetchedFolderServiceData.ServiceProperties["Name"]).propStringValue;
                                Response += "\t<li class=\"directory collapsed\"><a href=\"#\" rel=\"" + HttpUtility.HtmlEncode(Svc.physicalId + "*" + textToShow + name + "/") + "\">" + HttpUtility.HtmlEncode(name) + "</a></li>\n";
                            }
                            else if (string.Compare(Svc.name.ToLower(), FetchedFileServiceData.ServiceName.ToLower()) == 0)
                            {
                                string name = Svc.properties.FirstOrDefault(p => p.Name == FetchedFileServiceData.ServiceProperties["Name"]).propStringValue;

                                if (!(ForbiddenFilenameList != null && ForbiddenFilenameList.Count >= 1) || IsFilenameValid(ForbiddenFilenameList, name))
                                {
                                    string[] file = name.Split('.');
                                    string ext = file[file.Length - 1];
                                    Response += "\t<li class=\"file ext_" + HttpUtility.HtmlEncode(ext) + "\"><a href=\"#\" rel=\"" + HttpUtility.HtmlEncode(Svc.physicalId + "*" + textToShow + name + "/") + "\">" + HttpUtility.HtmlEncode(name) + "</a></li>\n";
                                }
                            }
                        }
                        Response += "</ul>";
                        return Response;
                    }
                    else if (string.Compare(oldFolder, "root") == 0)
                    {
                        // Reached on the first request (dir is "***") when oldFolder is exactly
                        // "root". Only the collapsed, bold root node is returned, with its rel
                        // built from rootID instead of lastNonDirectID.
                        Response += "<ul class=\"jqueryFileTree\" style=\"display: none;\">\n";
                        Response += "\t<li class=\"directory collapsed\"><a href=\"#\" style=\"font-weight:bold\" rel=\"" + HttpUtility.HtmlEncode(rootID + "*" + textToShow) + "\">" + FileSystemBrowserRoot + "</a></li>\n";
                        Response += "</ul>";
                        return Response;
                    }
                }

                // Reached when current is null and no branch above returned (a first request with
                // any other oldFolder), or when recursing with current set.
                string[] oldFolderArray = null;
                if (current == null || string.Compare(current, string.Empty) == 0)
                {
                    // oldFolder "root/" names the root itself, so a single bold, collapsed root
                    // node is returned, linking to lastNonDirectID.
                    if (string.Compare(oldFolder, "root/") == 0)
                    {
                        Response += "<ul class=\"jqueryFileTree\" style=\"display: none;\">\n";
                        Response += "\t<li class=\"directory collapsed\"><a href=\"#\" style=\"font-weight:bold\" rel=\"" + HttpUtility.HtmlEncode(lastNonDirectID + "*" + textToShow) + "\">" + FileSystemBrowserRoot + "</a></li>\n";
                        Response += "</ul>";
                        return Response;
                    }

                    // Otherwise the root is drawn expanded, and the stored path is reopened level
                    // by level beneath it.
                    Response += "<ul class=\"jqueryFileTree\" style=\"display: none;\">\n";
                    Response += "\t<li class=\"directory expanded\" style=\"position: static;\"><a href=\"#\" rel=\"" + HttpUtility.HtmlEncode(lastNonDirectID + "*" + textToShow) + "\">" + FileSystemBrowserRoot + "</a>\n";

                    if (rootIsDirectProvisioningService)
                        directService = Service.GetDirectProvisioningServiceById(rootID, FetchedFolderServiceData.ServiceName, RouteData.Values["accountID"].ToString(), lastSvc);
                    else
                        directService = Service.GetServiceById(rootID, RouteData.Values["accountID"].ToString());

                    services = Service.ListExistingDirectProvisioningServices(out allCount, directService, RouteData.Values["accountID"].ToString(), 0, 0, null, false);
                    list = services.ToList();

                    if (!displayFiles)
                        list.RemoveAll(s => string.Compare(s.name.ToLower(), FetchedFolderServiceData.ServiceName.ToLower()) != 0);

                    // The first segment of oldFolder is the root label and is dropped:
                    // "root/site/images/logo.png" gives ["site","images","logo.png"]. At count 0,
                    // "site" is expanded and recursed with count 1, and "images" likewise with
                    // count 2. At count 2, which is not below length - 1, "logo.png" is drawn bold
                    // as the selected item.
                    folderArray = oldFolder.Split('/').ToList();
                    folderArray.RemoveAt(0);
                    oldFolderArray = folderArray.ToArray();
                    Response += "<ul class=\"jqueryFileTree\" style=\"display: none;\">\n";
                    foreach (Selmevik.Web.Plugin.ServiceReferences.CoreAPI.ProvisioningService svc in list)
                    {
                        // The name is read with the folder service's Name key for every child,
                        // files included, before the type check below.
                        string name = svc.properties.FirstOrDefault(p => p.Name == FetchedFolderServiceData.ServiceProperties["Name"]).propStringValue;
                        if (string.Compare(svc.name.ToLower(), FetchedFolderServiceData.ServiceName.ToLower()) == 0)
                        {
                            // A folder before the last path segment is expanded only when its name
                            // matches that segment case-insensitively. A trailing '/' leaves an
                            // empty last segment, so "root/site/" expands "site" and then bolds
                            // nothing one level down.
                            if (count < oldFolderArray.Length - 1)
                            {
                                if (name.ToLower() == oldFolderArray[count].ToLower())
                                {
                                    Response += "\t<li class=\"directory expanded\" style=\"position: static;\"><a href=\"#\" rel=\"" + HttpUtility.HtmlEncode(svc.physicalId + "*" + textToShow + name + "/") + "\">" + HttpUtility.HtmlEncode(name) + "</a>\n";
                                    // The recursive call passes count + 1 and this folder's
                                    // physicalId as current. It therefore takes the branch that
                                    // lists one folder's children and returns only its inner <ul>,
                                    // which is closed here by </li>.
                                    Response += FolderList(svc.physicalId + "*" + textToShow + name + "/", ((count + 1)).ToString(), svc.physicalId, oldFolder, lastNonDirectID, rootID, rootIsDirectProvisioningService, FileSystemBrowserRoot, RouteData, displayFiles, ForbiddenFilenameList);
                                    Response += "</li>\n";
                                }
                                else
                                    Response += "\t<li class=\"directory collapsed\"><a href=\"#\" rel=\"" + HttpUtility.HtmlEncode(svc.physicalId + "*" + textToShow + name + "/") + "\">" + HttpUtility.HtmlEncode(name) + "</a></li>\n";
                            }
                            else
                            {
                                // With an empty oldFolderArray (oldFolder without '/'), this index
                                // throws, and the catch below returns an empty string.
                                if (name.ToLower() == oldFolderArray[count].ToLower())
                                    Response += "\t<li class=\"directory collapsed\"><a href=\"#\" style=\"font-weight:bold\" rel=\"" + HttpUtility.HtmlEncode(svc.physicalId + "*" + textToShow + name + "/") + "\">" + HttpUtility.HtmlEncode(name) + "</a></li>\n";
                                else
                                    Response += "\t<li class=\"directory collapsed\"><a href=\"#\" rel=\"" + HttpUtility.HtmlEncode(svc.physicalId + "*" + textToShow + name + "/") + "\">" + HttpUtility.HtmlEncode(name) + "</a></li>\n";
                            }
                        }
                        else if (string.Compare(svc.name.ToLower(), FetchedFileServiceData.ServiceName.ToLower()) == 0)
                        {
                            string fileName = svc.properties.FirstOrDefault(p => p.Name == FetchedFileServiceData.ServiceProperties["Name"]).propStringValue;

                            if (!(ForbiddenFilenameList != null && ForbiddenFilenameList.Count >= 1) || IsFilenameValid(ForbiddenFilenameList, fileName))
                            {
                                string[] file = fileName.Split('.');
                                string ext = file[file.Length - 1];
                                if (fileName.ToLower() == oldFolderArray[count].ToLower())
                                    Response += "\t<li class=\"file ext_" + HttpUtility.HtmlEncode(ext) + "\"><a href=\"#\" style=\"font-weight:bold\" rel=\"" + HttpUtility.HtmlEncode(svc.physicalId + "*" + textToShow + fileName + "/") + "\">" + HttpUtility.HtmlEncode(fileName) + "</a></li>\n";
                                else
                                    Response += "\t<li class=\"file ext_" + HttpUtility.HtmlEncode(ext) + "\"><a href=\"#\" rel=\"" + HttpUtility.HtmlEncode(svc.physicalId + "*" + textToShow + fileName + "/") + "\">" + HttpUtility.HtmlEncode(fileName) + "</a></li>\n";
                            }
                        }
                    }
                    // Closes the children list, the expanded root item and the outer list, in that
                    // order.
                    Response += "</ul>";
                    Response += "</li>\n";
                    Response += "</ul>";
                }
                else
                {
                    // Recursive case: dir is the physicalId of a folder on the stored path. If it
                    // resolves to a file service, the descent ends with no markup.
                    directService = Service.GetDirectProvisioningServiceById(dir, FetchedFolderServiceData.ServiceName, RouteData.Values["accountID"].ToString(), lastSvc);

                    if (string.Compare(directService.name.ToLower(), FetchedFileServiceData.ServiceName.ToLower()) == 0)
                        return string.Empty;

                    services = Service.ListExistingDirectProvisioningServices(out allCount, directService, RouteData.Values["accountID"].ToString(), 0, 0, null, false);
                    list = services.ToList();

                    if (!displayFiles)
                        list.RemoveAll(s => string.Compare(s.name.ToLower(), FetchedFolderServiceData.ServiceName.ToLower()) != 0);

                    // Uses the same path split and matching as the root case, but at depth count.
                    // Only the inner list is emitted, because the caller wraps it in the folder's
                    // <li>.
                    folderArray = oldFolder.Split('/').ToList();
                    folderArray.RemoveAt(0);
                    oldFolderArray = folderArray.ToArray();
                    Response += "<ul class=\"jqueryFileTree\" style=\"display: none;\">\n";
                    foreach (Selmevik.Web.Plugin.ServiceReferences.CoreAPI.ProvisioningService svc in list)
                    {
                        if (string.Compare(svc.name.ToLower(), FetchedFolderServiceData.ServiceName.ToLower()) == 0)
                        {
                            string name = svc.properties.FirstOrDefault(p => p.Name == FetchedFolderServiceData.ServiceProperties["Name"]).propStringValue;
                            if (count < oldFolderArray.Length - 1)
                            {
                                if (name.ToLower() == oldFolderArray[count].ToLower())
                                {
                                    Response += "\t<li class=\"directory expanded\" style=\"position: static;\"><a href=\"#\" rel=\"" + HttpUtility.HtmlEncode(svc.physicalId + "*" + textToShow + name + "/") + "\">" + HttpUtility.HtmlEncode(name) + "</a>\n";
                                    Response += FolderList(svc.physicalId + "*" + textToShow + name + "/", ((count + 1)).ToString(), svc.physicalId, oldFolder, lastNonDirectID, rootID, rootIsDirectProvisioningService, FileSystemBrowserRoot, RouteData, displayFiles, ForbiddenFilenameList);
                                    Response += "</li>\n";
                                }
                                else
                                    Response += "\t<li class=\"directory collapsed\"><a href=\"#\" rel=\"" + HttpUtility.HtmlEncode(svc.physicalId + "*" + textToShow + name + "/") + "\">" + HttpUtility.HtmlEncode(name) + "</a></li>\n";
                            }
                            else
                            {
                                if (name.ToLower() == oldFolderArray[count].ToLower())
                                    Response += "\t<li class=\"directory collapsed\"><a href=\"#\" style=\"font-weight:bold\" rel=\"" + HttpUtility.HtmlEncode(svc.physicalId + "*" + textToShow + name + "/") + "\">" + HttpUtility.HtmlEncode(name) + "</a></li>\n";
                                else
                                    Response += "\t<li class=\"directory collapsed\"><a href=\"#\" rel=\"" + HttpUtility.HtmlEncode(svc.physicalId + "*" + textToShow + name + "/") + "\">" + HttpUtility.HtmlEncode(name) + "</a></li>\n";
                            }
                        }
                        else if (string.Compare(svc.name.ToLower(), FetchedFileServiceData.ServiceName.ToLower()) == 0)
                        {
                            string name = svc.properties.FirstOrDefault(p => p.Name == FetchedFileServiceData.ServiceProperties["Name"]).propStringValue;

                            if (!(ForbiddenFilenameList != null && ForbiddenFilenameList.Count >= 1) || IsFilenameValid(ForbiddenFilenameList, name))
                            {
                                string[] file = name.Split('.');
                                string ext = file[file.Length - 1];
                                if (name.ToLower() == oldFolderArray[count].ToLower())
                                    Response += "\t<li class=\"file ext_" + HttpUtility.HtmlEncode(ext) + "\"><a href=\"#\" style=\"font-weight:bold\" rel=\"" + HttpUtility.HtmlEncode(svc.physicalId + "*" + textToShow + name + "/") + "\">" + HttpUtility.HtmlEncode(name) + "</a></li>\n";
                                else
                                    Response += "\t<li class=\"file ext_" + HttpUtility.HtmlEncode(ext) + "\"><a href=\"#\" rel=\"" + HttpUtility.HtmlEncode(svc.physicalId + "*" + textToShow + name + "/") + "\">" + HttpUtility.HtmlEncode(name) + "</a></li>\n";
                            }
                        }
                    }
                    Response += "</ul>";
                }
                return Response;
            }
            catch (Exception exc)
            {
                // When a recursive call fails, its subtree is empty, while the caller's markup
                // still completes.
                HostingControlPanelLogger.LogHostingControlPanelException(exc);
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns true when Filename may be shown and false when some pattern forbids it. The name
        /// and each pattern are split at their last dot into base and extension, and a side equal
        /// to "*" matches anything. For example, "index.php" against "*.php" is forbidden.
        /// string.Compare is used, which is case-sensitive. Any exception is logged and treated as
        /// forbidden.
        /// </summary>
        private static bool IsFilenameValid(List<string> ForbbidenFilenamesList, string Filename)
        {
            try
            {
                int lastDotIndexOfFilename = Filename.LastIndexOf('.');
                // Names with no dot are always rejected, so they are hidden whenever a forbidden
                // list is in use.
                if (lastDotIndexOfFilename == -1)
                    return false;

                List<string> filenameSplit = new List<string>();
                // A leading dot makes the base empty and keeps everything after the first
                // character as the extension. ".htaccess" gives ["", "htaccess"], but
                // ".config.bak" gives ["", "config.bak"] rather than a split at the last dot. A
                // trailing dot gives an empty extension: "name." gives ["name", ""].
                if (Filename.StartsWith("."))
                {
                    filenameSplit = new List<string> { string.Empty, Filename.Substring(1) };
                }
                else if (Filename.EndsWith("."))
                {
                    filenameSplit = new List<string> { Filename.Substring(0, lastDotIndexOfFilename), string.Empty };
                }
                else
                {
                    filenameSplit = new List<string> { Filename.Substring(0, lastDotIndexOfFilename), Filename.Substring(lastDotIndexOfFilename + 1) };
                }

                // found stays true (allowed) until the first matching pattern sets it false and
                // stops the scan.
                bool found = true;
                foreach (string ForbidenFilename in ForbbidenFilenamesList)
                {
                    int lastDotIndexOfForbidenFilename = ForbidenFilename.LastIndexOf('.');
                    // Patterns without a dot are ignored.
                    if (lastDotIndexOfForbidenFilename == -1)
                        continue;
                    List<string> forbiddenFilenameSplit = new List<string> { ForbidenFilename.Substring(0, lastDotIndexOfForbidenFilename), ForbidenFilename.Substring(lastDotIndexOfForbidenFilename + 1) };

                    // Only a whole side equal to "*" is a wildcard. "*.*" forbids every name that
                    // got this far, "*.exe" compares only the extension, and "web.*" compares only
                    // the base. A pattern ".*" has base "", so the base comparison below makes it
                    // forbid names with an empty base, such as ".htaccess".
                    if (forbiddenFilenameSplit[0] == "*" || forbiddenFilenameSplit[1] == "*")
                    {
                        if (forbiddenFilenameSplit[0] == "*" && forbiddenFilenameSplit[1] == "*")
                        {
                            found = false;
                            break;
                        }
                        if (forbiddenFilenameSplit[0] == "*")
                        {
                            if (string.Compare(filenameSplit[1], forbiddenFilenameSplit[1]) == 0)
                            {
                                found = false;
                                break;
                            }
                        }
                        else
                        {
                            if (string.Compare(filenameSplit[0], forbiddenFilenameSplit[0]) == 0)
                            {
                                found = false;
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Without wildcards, both base and extension must match exactly.
                        if (string.Compare(filenameSplit[0], forbiddenFilenameSplit[0]) == 0 && string.Compare(filenameSplit[1], forbiddenFilenameSplit[1]) == 0)
                        {
                            found = false;
                            break;
                        }
                    }
                }

                return found;
            }
            catch (Exception exc)
            {
                HostingControlPanelLogger.LogHostingControlPanelException(exc);
                return false;
            }
        }
    }
}
