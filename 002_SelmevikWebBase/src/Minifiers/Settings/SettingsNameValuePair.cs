/*
 * Plain name-and-untyped-value pair serving as one ISetting.
 */
namespace Selmevik.Web.Base.Minifiers.Settings
{
    public class SettingsNameValuePair : ISetting
    {
        public string Name { get; set; }
        public object Value { get; set; }
    }
}
