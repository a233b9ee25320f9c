/*
 * A named setting whose value is untyped, so readers must cast it.
 */
namespace Selmevik.Web.Base.Minifiers.Settings
{
    public interface ISetting
    {
        string Name
        {
            get;
            set;
        }
        object Value
        {
            get;
            set;
        }
    }
}
