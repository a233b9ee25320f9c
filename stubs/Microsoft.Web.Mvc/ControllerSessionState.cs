// Stand-in for MVC Futures' ControllerSessionState: how much session state a controller needs,
// the same choices as System.Web.SessionState.SessionStateBehavior.
namespace Microsoft.Web.Mvc
{
    public enum ControllerSessionState
    {
        Default,
        Required,
        ReadOnly,
        Disabled
    }
}
