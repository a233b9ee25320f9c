namespace Selmevik.Common
{
    using System;
    using System.Web;

    /// <summary>
    /// The service execution context of one request (or, outside a web request, of one thread):
    /// its extensions, such as the WCF channels opened for the request, end with it.
    /// </summary>
    public class ExecutionContext : ExtensionSupport, IDisposable
    {
        private static readonly object HttpContextItemKey = typeof(ExecutionContext);

        [ThreadStatic]
        private static ExecutionContext threadContext;

        private ExecutionContext()
        {
        }

        /// <summary>
        /// The context of the current request, kept in HttpContext.Items; without an HttpContext
        /// the context of the current thread. Null when none was created or it was disposed.
        /// </summary>
        public static ExecutionContext Current
        {
            get
            {
                var httpContext = HttpContext.Current;
                return httpContext != null ? httpContext.Items[HttpContextItemKey] as ExecutionContext : threadContext;
            }

            private set
            {
                var httpContext = HttpContext.Current;
                if (httpContext != null)
                {
                    httpContext.Items[HttpContextItemKey] = value;
                }
                else
                {
                    threadContext = value;
                }
            }
        }

        /// <summary>
        /// Creates a context and makes it the current one.
        /// </summary>
        public static ExecutionContext CreateExecutionContext()
        {
            var context = new ExecutionContext();
            Current = context;
            return context;
        }

        /// <summary>
        /// Stops being the current context and disposes its extensions.
        /// </summary>
        public void Dispose()
        {
            if (Current == this)
            {
                Current = null;
            }

            this.DisposeExtensions();
        }
    }
}
