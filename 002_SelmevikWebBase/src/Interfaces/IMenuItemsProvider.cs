/*
 * Obsolete with error set to true, so any code naming this interface fails to compile.
 */
using System;

namespace Selmevik.Web.Base.Interfaces
{
    [Obsolete("This interface is not in use anymore.", true)]
    public interface IMenuItemsProvider
    {
        object FetchPluginMenuItems(string menuId);

        object FetchPluginMenuItems(string menuId, string theme);
    }
}
