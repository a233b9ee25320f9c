/*
 * A non-generic enumerable of settings that also looks up one setting by field name.
 */
using System.Collections;
using System.Collections.Generic;

namespace Selmevik.Web.Base.Minifiers.Settings
{
    public interface ISettingsSource : IEnumerable
    {
        ISetting Get(string field);
    }
}
