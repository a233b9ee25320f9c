/*
 * Holds one resource's folder and base name, and maps language codes to .resx file paths.
 */
using System.Collections.Generic;

namespace Selmevik.Web.Base.MultilanguageEditor
{
    public class ResxFileInfoHelper
    {
        public string Folder { get; set; }

        public string Name { get; set; }

        public Dictionary<string, string> Languages { get; set; } 
    }
}
