namespace Selmevik.Common
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Holds extension objects (for example the WCF channel manager of a request) for as long as
    /// their owner lives; disposable extensions are disposed with it.
    /// </summary>
    public class ExtensionSupport
    {
        private readonly List<object> extensions = new List<object>();

        public void AddExtension(object extension)
        {
            if (extension == null)
            {
                throw new ArgumentNullException("extension");
            }

            lock (this.extensions)
            {
                this.extensions.Add(extension);
            }
        }

        /// <summary>
        /// The first extension of the given type, or null.
        /// </summary>
        public T GetExtension<T>() where T : class
        {
            lock (this.extensions)
            {
                return this.extensions.OfType<T>().FirstOrDefault();
            }
        }

        /// <summary>
        /// A snapshot, so callers may enumerate it while extensions are added or removed.
        /// </summary>
        public IEnumerable<object> GetAllExtensions()
        {
            lock (this.extensions)
            {
                return this.extensions.ToArray();
            }
        }

        /// <summary>
        /// Removes every extension and disposes those that are disposable.
        /// </summary>
        protected void DisposeExtensions()
        {
            object[] removed;
            lock (this.extensions)
            {
                removed = this.extensions.ToArray();
                this.extensions.Clear();
            }

            foreach (var disposable in removed.OfType<IDisposable>())
            {
                disposable.Dispose();
            }
        }
    }
}
