/*
 * Internal contract that takes a ControllerSessionState value for an implementer to apply as the
 * session state mode.
 */
using System.Web;
using System.Web.SessionState;
using System.Collections.Concurrent;

using HttpContext = System.Web.HttpContext;

namespace Microsoft.Samples.Mvc.DynamicSession
{
    internal interface IDynamicSessionStateConfigurator
    {
        void ConfigureSessionState(Web.Mvc.ControllerSessionState mode);
    }
}
