using System;
using System.Collections.Generic;

namespace Selmevik.Web.Base.MultilanguageEditor
{
    /// <summary>
    /// Two translations are equal only when path, global flag, global file name, key and language
    /// all match.
    /// </summary>
    public class TranslationComparer : IEqualityComparer<Translation>
    {
        bool IEqualityComparer<Translation>.Equals(Translation x, Translation y)
        {
            //Check whether the compared objects reference the same data.
            if (ReferenceEquals(x, y)) return true;

            //Check whether any of the compared objects is null.
            if (x == null || y == null)
                return false;

            //Check whether the objects properties are equal.
            return x.Path == y.Path && x.IsGlobalResource == y.IsGlobalResource
                && x.GlobalResourceFileName == y.GlobalResourceFileName && x.TranslationKey == y.TranslationKey
                    && x.LanguageCode == y.LanguageCode;
        }
        /// <summary>
        /// Hashes on Path alone, which stays consistent with Equals since equal objects share a
        /// Path; a null Path throws here.
        /// </summary>
        int IEqualityComparer<Translation>.GetHashCode(Translation obj)
        {
            //Get hash code for the Path field.
            return obj.Path.GetHashCode();
        }
    }
}
