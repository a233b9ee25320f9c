/*
 * Provides a string collection whose keys ignore case. Each value is stored under itself as its
 * key.
 */
namespace Selmevik.Web.Base.Minifiers.Collections
{

    //-------------------------------------------------------------------
    public class CaseInsensitiveList : NamedIndexedDictionary<string>
    {
        /// <summary>
        /// Every constructor passes true for case-insensitive keys.
        /// </summary>
        public CaseInsensitiveList()
            : base(true) { }

        public CaseInsensitiveList(bool replaceDuplicateKeys)
            : base(true, replaceDuplicateKeys) { }

        public CaseInsensitiveList(bool replaceDuplicateKeys, bool throwErrorOnInvalidRemove)
            : base(true, replaceDuplicateKeys, throwErrorOnInvalidRemove) { }

        //-------------------------------------------------------------------
        public void Add(string str)
        {
            // The string is both key and value.
            this.Add(str, str);
        }
    }
}
