// Stand-in for ELMAH's ErrorSignal: raising an exception writes it to the error log that the
// elmah/errorLog configuration section names.
using System;
using System.Collections;
using System.Configuration;
using System.Diagnostics;
using System.Web;

namespace Elmah
{
    public sealed class ErrorSignal
    {
        private readonly HttpContext context;

        private ErrorSignal(HttpContext context)
        {
            this.context = context;
        }

        public static ErrorSignal FromCurrentContext()
        {
            if (HttpContext.Current == null)
            {
                throw new InvalidOperationException("There is no current HTTP context.");
            }

            return new ErrorSignal(HttpContext.Current);
        }

        /// <summary>
        /// Logs the error. Without an errorLog section nothing is written; a failure to log is only
        /// traced, so that reporting an error never throws a new one.
        /// </summary>
        public void Raise(Exception e)
        {
            var config = ConfigurationManager.GetSection("elmah/errorLog") as IDictionary;
            if (config == null)
            {
                return;
            }

            try
            {
                new XmlFileErrorLog(config).Log(e, this.context);
            }
            catch (Exception logException)
            {
                Trace.WriteLine("ELMAH: the error could not be logged: " + logException);
            }
        }
    }
}
