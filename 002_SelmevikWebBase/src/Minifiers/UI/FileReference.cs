using System.ComponentModel;

namespace Selmevik.Web.Base.Minifiers.UI
{
    /// <summary>
    /// The settings shared by CSS and script references: the source path and how the handler
    /// combines, minifies, versions and caches it.
    /// </summary>
    public class FileReference
    {
        /// <summary>
        /// The relative or absolute URL of the source file, e.g. "~/Scripts/site.js".
        /// </summary>
        [Category("File")]
        public string Path { get; set; }

        /// <summary>
        /// Whether the file may be sent in one request together with the other files of its
        /// CombineID.
        /// </summary>
        [Category("File")]
        public bool Combine { get; set; }

        /// <summary>
        /// Files with the same value are combined into the same request; by default all share one.
        /// </summary>
        [Category("File")]
        public string CombineID { get; set; }

        [Category("File")]
        public bool Minify { get; set; }

        /// <summary>
        /// Browser cache lifetime requested from the handler; 0 leaves it out of the URL.
        /// </summary>
        [Category("File")]
        public int DaysToCache { get; set; }

        /// <summary>
        /// Sort key within the same file type; lower values come first.
        /// </summary>
        [Category("File")]
        public int Order { get; set; }

        /// <summary>
        /// Added to the URL as "v=..." when above 0, so a new value bypasses cached copies.
        /// </summary>
        [Category("File")]
        public int Version { get; set; }
    }
}
