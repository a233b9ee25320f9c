/*
 * Categories for script files (framework, plugin, normal) and stylesheet files (base theme, theme,
 * normal).
 */
namespace Selmevik.Web.Base.Minifiers.UI
{
    public enum JavascriptFileType
    {
        Framework = 0,
        Plugin = 1,
        Normal = 2
    }

    public enum CSSFileType
    {
        BaseTheme = 0,
        Theme = 1,
        Normal = 2
    }
}
