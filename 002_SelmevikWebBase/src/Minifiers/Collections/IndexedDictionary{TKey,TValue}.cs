using System.Collections.Generic;
using System.Linq;

namespace Selmevik.Web.Base.Minifiers.Collections
{
    /// <summary>
    /// A dictionary that keeps its entries in the order they were added. Every key passes through
    /// TransformKey first, and reading a missing key gives default(TValue) instead of throwing.
    /// </summary>
    public class IndexedDictionary<TKey, TValue>
    {
        private readonly List<TKey> keys = new List<TKey>();

        private readonly Dictionary<TKey, TValue> items = new Dictionary<TKey, TValue>();

        /// <summary>
        /// When true, adding an existing key replaces its value; otherwise it throws.
        /// </summary>
        protected bool _replaceDuplicateKeys;

        /// <summary>
        /// Whether removing a key that is not present throws; nothing here removes keys.
        /// </summary>
        protected bool _throwErrorOnInvalidRemove;

        public TValue this[TKey key]
        {
            get
            {
                TValue value;
                return this.items.TryGetValue(this.TransformKey(key), out value) ? value : default(TValue);
            }
        }

        /// <summary>
        /// The values in the order their keys were first added.
        /// </summary>
        public ICollection<TValue> Values
        {
            get { return this.keys.Select(key => this.items[key]).ToList(); }
        }

        public void Add(TKey key, TValue value)
        {
            var storedKey = this.TransformKey(key);
            if (this.items.ContainsKey(storedKey))
            {
                if (!this._replaceDuplicateKeys)
                {
                    throw new IndexedDictionaryException(string.Format("The key '{0}' has already been added.", key));
                }
            }
            else
            {
                this.keys.Add(storedKey);
            }

            this.items[storedKey] = value;
        }

        protected virtual TKey TransformKey(TKey key)
        {
            return key;
        }
    }
}
