using System.Web.UI;

namespace Selmevik.Web.Base.Minifiers.UI
{
    /// <summary>
    /// A bare control to instantiate a template in, so its output can be rendered to a string.
    /// </summary>
    public class DummyTemplateContainer : Control, INamingContainer
    {
    }
}
