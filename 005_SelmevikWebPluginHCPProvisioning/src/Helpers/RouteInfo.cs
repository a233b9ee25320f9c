using System;
using System.Web;
using System.Web.Routing;

namespace Selmevik.Web.Plugin.HCP.Provisioning.Helpers {
    /// <summary>
    /// A little helper-class, used to extract stuff from a route/url.
    /// </summary>
    public class RouteInfo {
        public RouteInfo(RouteData data) {
            RouteData = data;
        }

        public RouteInfo(Uri uri, string applicationPath) {
            // Runs the URL through the registered routes using a minimal fake context; RouteData
            // is null when no route matches.
            RouteData = RouteTable.Routes.GetRouteData(new InternalHttpContext(uri, applicationPath));
        }


        public RouteData RouteData {
            get;
            private set;
        }

        #region context-hackz...
        /// <summary>
        /// Supplies only the request members that route matching reads; any other member is left to
        /// the base class.
        /// </summary>
        private class InternalHttpContext : HttpContextBase {
            private HttpRequestBase _request;
            public InternalHttpContext(Uri uri, string applicationPath) {
                _request = new InternalRequestContext(uri, applicationPath);
            }


            public override HttpRequestBase Request {
                get { return _request; }
            }
        }

        private class InternalRequestContext : HttpRequestBase {
            private string _appRelativePath;
            private string _pathInfo;

            public InternalRequestContext(Uri uri, string applicationPath) {
                // The query string is no part of the path that routes match.
                _pathInfo = string.Empty;
                // Strips the application path so routes see an app-relative path; a root path of
                // "/" is left in place, and the application path itself becomes "/".
                if (!String.IsNullOrEmpty(applicationPath)
                    && uri.AbsolutePath.StartsWith(applicationPath, StringComparison.OrdinalIgnoreCase)
                    && applicationPath != "/") {
                    _appRelativePath = uri.AbsolutePath.Length > applicationPath.Length ? uri.AbsolutePath.Substring(applicationPath.Length) : "/";
                }
                else {
                    _appRelativePath = uri.AbsolutePath;
                }
            }


            public override string AppRelativeCurrentExecutionFilePath {
                // Routing expects an app-relative path that starts with "~".
                get { return "~" + _appRelativePath; }
            }

            public override string PathInfo {
                get { return _pathInfo; }
            }
        }
        #endregion
    }
}
