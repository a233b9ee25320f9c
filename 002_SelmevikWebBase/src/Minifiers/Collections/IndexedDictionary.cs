/*
 * Adds string-keyed dictionaries that can ignore case by upper-casing keys before the base indexed
 * dictionary uses them. Duplicate-key and invalid-remove behaviour is set through base fields.
 */
using System;

namespace Selmevik.Web.Base.Minifiers.Collections
{
    //-------------------------------------------------------------------
    public class IndexedDictionaryException : ApplicationException
    {
        public IndexedDictionaryException()
        {
        }

        public IndexedDictionaryException(string message)
            : base(message)
        {
        }

        public IndexedDictionaryException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    //-------------------------------------------------------------------
    public class NamedIndexedDictionary<TValue> : IndexedDictionary<string, TValue>
    {
        /// <summary>
        /// Left false by the parameterless constructor, so keys are case-sensitive unless a
        /// constructor asks otherwise.
        /// </summary>
        private readonly bool keysCaseInsensitive;

        //-------------------------------------------------------------------
        public NamedIndexedDictionary()
        {
        }

        //-------------------------------------------------------------------
        public NamedIndexedDictionary(bool caseInsensitive)
        {
            keysCaseInsensitive = caseInsensitive;
        }

        //-------------------------------------------------------------------
        public NamedIndexedDictionary(bool caseInsensitive, bool replaceDuplicateKeys)
            : this(caseInsensitive)
        {
            // Sets a field of the base dictionary. The chained constructor has already set the
            // case rule.
            this._replaceDuplicateKeys = replaceDuplicateKeys;
        }

        //-------------------------------------------------------------------
        public NamedIndexedDictionary(bool caseInsensitive, bool replaceDuplicateKeys, bool throwErrorOnInvalidRemove)
            : this(caseInsensitive, replaceDuplicateKeys)
        {
            this._throwErrorOnInvalidRemove = throwErrorOnInvalidRemove;
        }

        public bool CaseInsensitive
        {
            get
            {
                return keysCaseInsensitive;
            }
        }

        /// <summary>
        /// Example: "abc" and "ABC" both become "ABC" when case-insensitive. The invariant culture
        /// keeps the result the same on every server locale.
        /// </summary>
        protected override string TransformKey(string key)
        {
            return keysCaseInsensitive ? key.ToUpperInvariant() : key;
        }

    }
}
