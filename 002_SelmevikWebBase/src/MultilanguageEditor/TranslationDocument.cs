/*
 * Keeps a flat list of Translation records and moves it between .resx files.
 * GenerateTranslationDocument finds resource files under a root folder, groups them by folder and
 * base name, reads their entries for each requested language with fallback files, numbers them,
 * adds empty entries for languages that lack them, then calls FlushToResxFiles. FlushToResxFiles
 * writes one .resx per language code next to Path and stores each Translation as JSON in the entry
 * comment, which LoadFromResxFiles deserializes to rebuild the list. Path must be set before
 * loading or flushing, because both derive file names from it.
 */
namespace Selmevik.Web.Base.MultilanguageEditor
{
    using System;
    using System.Collections.Generic;
    using System.Collections;
    using System.IO;
    using System.Linq;
    using System.Resources;
    using System.Text;
    using System.Web.Mvc;
    using System.Xml;

    [Serializable]
    public class TranslationDocument
    {
        /// <summary>
        /// MSBuild project XML namespace, bound to the "tns" prefix when querying Content items in
        /// .csproj files.
        /// </summary>
        private const string NameSpace = @"http://schemas.microsoft.com/developer/msbuild/2003";

        /// <summary>
        /// Parameterless constructor for TranslationDocument.
        /// </summary>
        public TranslationDocument()
        {
            // Starts empty; GenerateTranslationDocument appends to this list rather than replacing
            // it.
            this.Translations = new List<Translation>();
            this.Path = null;
        }

        /// <summary>
        /// List of all Translations in a Translation Document.
        /// </summary>
        public List<Translation> Translations { get; set; }

        /// <summary>
        /// A .resx path used as a name template: FlushToResxFiles turns "C:\res\Texts.resx" into
        /// "C:\res\Texts.de.resx" for language "de", and LoadFromResxFiles uses its folder and
        /// "Texts" as a file name prefix.
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// Loads a TranslationDocument from the .resx files that lie beside the file given by the Path property
        /// and whose names start with its name. The TranslationValue is read from the Comment.
        /// </summary>
        /// <returns>TranslationDocument with all Translations that was saved in .resx files</returns>
        public TranslationDocument LoadFromResxFiles()
        {
            // Takes each value from the JSON in the entry comment, not from the stored resource
            // value.
            return this.LoadFromResxFiles(true);
        }

        /// <summary>
        /// Loads a TranslationDocument from the .resx files that lie beside the file given by the Path property
        /// and whose names start with its name.
        /// </summary>
        /// <param name="useTranslationValueFromComment">Should the TranslationValue be read from Comment or not</param>
        /// <returns>TranslationDocument with all Translations that was saved in .resx files</returns>
        public TranslationDocument LoadFromResxFiles(bool useTranslationValueFromComment)
        {
            // Resets the list, so loading twice does not duplicate entries.
            this.Translations = new List<Translation>();

            var serializer = new System.Web.Script.Serialization.JavaScriptSerializer();

            // Searches only the folder of Path, not its subfolders.
            string[] resxFileNames = Directory.GetFiles(System.IO.Path.GetDirectoryName(this.Path), "*.resx", SearchOption.TopDirectoryOnly);
            // Prefix match on the name without extension: for Path "Texts.resx" this takes
            // "Texts.resx", "Texts.de.resx" and also any other file whose name begins with
            // "Texts".
            foreach (var resxFileName in resxFileNames.Where(item => System.IO.Path.GetFileNameWithoutExtension(item).StartsWith(System.IO.Path.GetFileNameWithoutExtension(this.Path))))
            {
                using (ResXResourceReader resx = new ResXResourceReader(resxFileName))
                {
                    // Needed so each entry value is a ResXDataNode, which exposes the Comment that
                    // the cast below reads.
                    resx.UseResXDataNodes = true;

                    foreach (DictionaryEntry entry in resx)
                    {
                        var value = (ResXDataNode)entry.Value;
                        // Expects the comment to hold a Translation serialized as JSON, as
                        // FlushToResxFiles writes it.
                        var translation = serializer.Deserialize<Translation>(value.Comment);
                        if (!useTranslationValueFromComment)
                        {
                            // Replaces the value from the comment with the value actually stored
                            // in the resource entry, converted to a string.
                            translation.TranslationValue = value.GetValue((System.ComponentModel.Design.ITypeResolutionService)null).ToString();
                        }
                        this.Translations.Add(translation);
                    }
                }
            }
            // Returns this instance, so a call can follow construction directly.
            return this;
        }

        /// <summary>
        /// Writes a TranslationDocument to one .resx file per language, named after the Path property
        /// with the language code inserted before the extension.
        /// </summary>
        public void FlushToResxFiles()
        {
            // Collects the distinct language codes in first-seen order; each gets its own output
            // file.
            var languages = new List<string>();
            foreach (var translation in this.Translations)
            {
                if (!languages.Any(item => item == translation.LanguageCode))
                {
                    languages.Add(translation.LanguageCode);
                }
            }

            var serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
            foreach (string distLanguage in languages)
            {
                var translationsToWrite = new List<Translation>();
                // For Path "Texts.resx" and language "fr" the file is "Texts.fr.resx"; an existing
                // file is overwritten.
                using (var resx = new ResXResourceWriter(Path.Replace(".resx", string.Format(".{0}.resx", distLanguage))))
                {
                    foreach (var translation in Translations.Where(translation => translation.LanguageCode == distLanguage))
                    {
                        // Non-global translations are always written; a global one is written only
                        // for the first entry in this language with the same
                        // GlobalResourceFileName and TranslationKey, later ones are dropped.
                        if (!translation.IsGlobalResource || (translation.IsGlobalResource && !translationsToWrite.Any(item => item.IsGlobalResource && item.GlobalResourceFileName == translation.GlobalResourceFileName && item.TranslationKey == translation.TranslationKey)))
                        {
                            translationsToWrite.Add(translation);
                        }
                    }

                    foreach (var translation in translationsToWrite)
                    {
                        var jsonSerializedTranslation = serializer.Serialize(translation);
                        // The name joins key and hash, e.g. "Title" and hash "1a2b" give
                        // "Title.1a2b", so equal keys from different Paths get distinct names; the
                        // whole Translation goes in the comment for LoadFromResxFiles.
                        var resxEntry = new ResXDataNode(string.Format("{0}.{1}", translation.TranslationKey, translation.Crc32Hash), translation.TranslationValue) { Comment = jsonSerializedTranslation };

                        resx.AddResource(resxEntry);
                    }

                    // Writes all added nodes to the file; after Generate no further resource can
                    // be added to this writer.
                    resx.Generate();
                    resx.Close();
                }
            }


        }

        /// <summary>
        /// Finds all .resx files under the root path, builds the Translations for the given languages
        /// and writes them to the .resx files given by the Path property.
        /// </summary>
        public void GenerateTranslationDocument(string rootPath, string[] givenLanguages)
        {
            var foundResxFiles = FindAllResourceFilesInTheSolution(rootPath);

            // One entry per folder and base name, each holding a map from language code to .resx
            // path.
            var findManyResources = new List<ResxFileInfoHelper>();

            // find all resx files and structurize them into objects
            foreach (string resxFile in foundResxFiles)
            {
                string folderPath = System.IO.Path.GetDirectoryName(resxFile);
                string filename = System.IO.Path.GetFileNameWithoutExtension(resxFile);
                if (string.IsNullOrEmpty(filename) || string.IsNullOrEmpty(folderPath))
                {
                    continue;
                }

                // Language comes from the last dot segment: "Home.aspx.de.resx" gives name "Home"
                // and language "de"; "Home.aspx.resx" gives "Home" and "default"; "Strings.resx"
                // gives "Strings" and "default".
                string language;
                if (filename.Contains("."))
                {
                    language = string.Copy(filename.Substring(filename.LastIndexOf('.') + 1));
                    if (language.ToLower() == "aspx" || language.ToLower() == "ascx")
                    {
                        language = "default";
                    }

                    // Drops the language segment and any ".aspx" or ".ascx", so every language
                    // file of a page shares one name.
                    filename = string.Copy(filename.Substring(0, filename.LastIndexOf('.')).Replace(".aspx", string.Empty).Replace(".ascx", string.Empty));
                }
                else
                {
                    filename = System.IO.Path.GetFileNameWithoutExtension(resxFile);
                    language = "default";
                }

                // Files in the same folder with the same base name are grouped into one entry.
                if (findManyResources.Any(item => item.Folder == folderPath && item.Name == filename))
                {
                    var found = findManyResources.First(item => item.Folder == folderPath && item.Name == filename);
                    if (found.Languages == null)
                    {
                        found.Languages = new Dictionary<string, string>();
                    }

                    // The first file found for a language wins; the check keeps Dictionary.Add
                    // from throwing on a repeated language key.
                    if (found.Languages.Count < 1 || !found.Languages.Any(item => item.Key == language))
                    {
                        found.Languages.Add(language, resxFile);
                    }
                }
                else
                {
                    findManyResources.Add(new ResxFileInfoHelper { Folder = folderPath, Name = filename, Languages = new Dictionary<string, string>() { { language, resxFile } } });
                }
            }

            // With no resource files found, Translations is left as it was and no file is written.
            if (findManyResources.Count > 0)
            {
                var translations = new List<Translation>();
                // Numbers count up in folder-then-name order inside each language and restart for
                // the next language, so matching entries get matching numbers across languages.
                var number = 1;
                foreach (var language in givenLanguages.OrderBy(x => x.Trim()))
                {
                    foreach (var resource in findManyResources.OrderBy(x => x.Folder).ThenBy(y => y.Name))
                    {
                        // Passes run in this order, and later passes overwrite values from earlier
                        // ones (see the merge below), so the requested language wins where it has
                        // values and the fallback files fill the gaps.
                        var langToPassThrough = new ArrayList();
                        langToPassThrough.Add("default"); // the root .resx file is default (ASP.NET MVC standard runtime)
                        langToPassThrough.Add("en"); // adding "en" culture as an alias (resource file that should be compiled on run-time for the application if there is no specific language on the client side detected)
                        langToPassThrough.Add("en-US"); // adding "en-US" culture as an alias (resource file that should be compiled on run-time for the application if there is no specific language on the client side detected)
                        langToPassThrough.Add(language.Trim()); // adding the desired language to the list of languages that should be processed

                        for (var p = 0; p <= langToPassThrough.Count - 1; p++)
                        {
                            // A file matches when its trimmed language key equals the pass entry,
                            // ignoring case.
                            if (resource.Languages.Any(item => item.Key.Trim().ToLower() == langToPassThrough[p].ToString().ToLower()))
                            {
                                using (var resourceReader = new ResXResourceReader(resource.Languages.First(item => item.Key.Trim().ToLower() == langToPassThrough[p].ToString().ToLower()).Value.Trim()))
                                {
                                    var enumerator = resourceReader.GetEnumerator();
                                    while (enumerator.MoveNext())
                                    {
                                        var translation = new Translation();
                                        // Always the requested language, even when the value comes
                                        // from a fallback file.
                                        translation.LanguageCode = language.Trim();
                                        // Path becomes relative to rootPath without extension and
                                        // language suffix: root "C:\src" and file
                                        // "C:\src\Web\Home.de.resx" on pass "de" give
                                        // "Web\Home.de", then "Web\Home", so all language files
                                        // share one Path.
                                        translation.Path = resource.Languages.First(item => item.Key.Trim().ToLower() == langToPassThrough[p].ToString().ToLower()).Value.Replace(rootPath, string.Empty).Trim(System.IO.Path.DirectorySeparatorChar);
                                        if (translation.Path.EndsWith(".resx"))
                                        {
                                            translation.Path = string.Copy(translation.Path.Replace(".resx", string.Empty).Replace(rootPath, string.Empty).Trim(System.IO.Path.DirectorySeparatorChar));
                                        }

                                        // The file was matched ignoring case, so its language suffix is too.
                                        if (langToPassThrough[p].ToString() != "default" && translation.Path.EndsWith("." + langToPassThrough[p], StringComparison.OrdinalIgnoreCase))
                                        {
                                            translation.Path = string.Copy(translation.Path.Remove(translation.Path.Length - langToPassThrough[p].ToString().Length - 1).Replace(rootPath, string.Empty).Trim(System.IO.Path.DirectorySeparatorChar));
                                        }

                                        translation.TranslationKey = enumerator.Key.ToString();
                                        translation.TranslationValue = enumerator.Value != null && !string.IsNullOrEmpty(enumerator.Value.ToString()) ? enumerator.Value.ToString() : string.Empty;
                                        // True only when the value comes from the requested
                                        // language's own file and is not empty.
                                        translation.Translated = ((language.Trim().ToLower() == langToPassThrough[p].ToString().ToLower()) && enumerator.Value != null && !string.IsNullOrEmpty(enumerator.Value.ToString()));
                                        translation.DefaultValue = string.Empty;
                                        // A resource counts as global when its file path contains
                                        // "App_GlobalResources"; only then is
                                        // GlobalResourceFileName set, to the grouped base name.
                                        translation.IsGlobalResource = resource.Languages.First(item => item.Key.Trim().ToLower() == langToPassThrough[p].ToString().ToLower()).Value.Contains("App_GlobalResources");
                                        translation.GlobalResourceFileName = resource.Languages.First(item => item.Key.Trim().ToLower() == langToPassThrough[p].ToString().ToLower()).Value.Contains("App_GlobalResources") ? resource.Name : null;
                                        translation.RouteValues = string.Empty;

                                        // calculation of the CRC32 hashed string of translation.TranslationKey + translation.Path (it is needed on web in HttpReqeust to determine from resource which is requesting [but most important to provide no misinformation between the .resx files with the same keys])
                                        var hashTranslation = new { path = translation.Path, translationKey = translation.TranslationKey };
                                        var serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                                        // Hashes the UTF-8 bytes of the JSON object holding path
                                        // and key, so the hash depends only on those two values.
                                        var bytes = TranslationDocument.StrToByteArray(serializer.Serialize(hashTranslation));
                                        var crc32 = new Crc32();
                                        // Each hash byte becomes two lowercase hex digits, e.g.
                                        // bytes 0x1A and 0xFF give "1aff".
                                        translation.Crc32Hash = crc32.ComputeHash(bytes).Aggregate(string.Empty, (current, b) => current + b.ToString("x2").ToLower());

                                        #region filling Helper purpose properties
                                        // An entry with this language, Path and key already came
                                        // from an earlier pass, so it is updated instead of added
                                        // again.
                                        if (translations.Any(trnsl => (trnsl.LanguageCode == translation.LanguageCode) && (trnsl.Path == translation.Path) && (trnsl.TranslationKey == translation.TranslationKey)))
                                        {
                                            var found = translations.First(trnsl => (trnsl.LanguageCode == translation.LanguageCode) && (trnsl.Path == translation.Path) && (trnsl.TranslationKey == translation.TranslationKey));
                                            // The requested language's value replaces the stored
                                            // one even when empty; fallback values replace it only
                                            // when not empty.
                                            if (language.Trim().ToLower() == langToPassThrough[p].ToString().ToLower())
                                            {
                                                found.TranslationValue = enumerator.Value != null && !string.IsNullOrEmpty(enumerator.Value.ToString()) ? enumerator.Value.ToString() : string.Empty;
                                            }
                                            else
                                            {
                                                if (enumerator.Value != null && !string.IsNullOrEmpty(enumerator.Value.ToString()))
                                                {
                                                    found.TranslationValue = enumerator.Value.ToString();
                                                }
                                            }

                                            // Recomputed on every pass, so it ends up reflecting
                                            // the last file that touched this entry.
                                            found.Translated = (language.Trim().ToLower() == langToPassThrough[p].ToString().ToLower()) && (enumerator.Value != null && !string.IsNullOrEmpty(enumerator.Value.ToString()));
                                        }
                                        else
                                        {
                                            // A new entry takes the next number within the current
                                            // language.
                                            translation.AssignedNumber = number++;
                                            translations.Add(translation);
                                        }
                                        #endregion
                                    }
                                }
                            }
                        }
                    }

                    number = 1;
                }

                // create TranslationDocument properties list
                foreach (var transl in translations.OrderBy(x => x.AssignedNumber))
                {
                    // The same key, Path and global flag already in the document means another
                    // language of that entry is stored.
                    if (Translations.Any(item => item.TranslationKey == transl.TranslationKey && item.Path == transl.Path && item.IsGlobalResource == transl.IsGlobalResource))
                    {
                        var foundList = Translations.Where(item => item.TranslationKey == transl.TranslationKey && item.Path == transl.Path && item.IsGlobalResource == transl.IsGlobalResource).ToList();
                        if (!foundList.Any(itm => itm.LanguageCode == transl.LanguageCode))
                        {
                            // Reuses the stored entry's number, so all languages of one entry
                            // share it; a language already present is skipped.
                            var translation = new Translation(foundList.First().AssignedNumber, transl.LanguageCode.Trim(), string.Copy(transl.Path), string.Copy(transl.TranslationKey), string.Copy(transl.TranslationValue), transl.Translated, false, string.Empty, transl.IsGlobalResource, transl.GlobalResourceFileName != null ? string.Copy(transl.GlobalResourceFileName) : null, string.Empty);
                            this.Translations.Add(translation);
                        }
                    }
                    else
                    {
                        // Numbers are not consecutive: with languages "de" and "fr", the first key
                        // takes 1, its "fr" entry joins at 1 making the count 2, and the next new
                        // key takes 3.
                        var num = Translations.Count + 1;
                        var translation = new Translation(num, transl.LanguageCode.Trim(), string.Copy(transl.Path), string.Copy(transl.TranslationKey), string.Copy(transl.TranslationValue), transl.Translated, false, string.Empty, transl.IsGlobalResource, transl.GlobalResourceFileName != null ? string.Copy(transl.GlobalResourceFileName) : null, string.Empty);
                        this.Translations.Add(translation);

                        // Adding emty translations to all languages that don't contain them
                        foreach (var language in givenLanguages.OrderBy(x => x.Trim()))
                        {
                            if (language.Trim() != transl.LanguageCode.Trim())
                            {
                                // Adds an empty, untranslated placeholder only for a language with
                                // no entry from the reading phase; once added, the check above
                                // skips that language when its turn comes.
                                if (!translations.Any(item => item.TranslationKey == transl.TranslationKey && item.Path == transl.Path && item.IsGlobalResource == transl.IsGlobalResource && item.LanguageCode.Trim() == language.Trim()))
                                {
                                    var resourceTrnsl = new Translation(num, language.Trim(), string.Copy(transl.Path), string.Copy(transl.TranslationKey), string.Empty, false, false, string.Empty, transl.IsGlobalResource, transl.GlobalResourceFileName != null ? string.Copy(transl.GlobalResourceFileName) : null, string.Empty);
                                    this.Translations.Add(resourceTrnsl);
                                }
                            }
                        }
                    }
                }

                // flush Translations to .resx files
                this.FlushToResxFiles();
            }
        }

        /// <summary>
        /// When any .csproj exists under rootDir, only the Content items ending in ".resx" in those
        /// projects are used, resolved against each project's folder; otherwise every .resx under
        /// rootDir is taken.
        /// </summary>
        private static IEnumerable<string> FindAllResourceFilesInTheSolution(string rootDir)
        {
            var foundResxFiles = new List<string>();

            var projFiles = Directory.GetFiles(rootDir, "*.csproj", SearchOption.AllDirectories);
            if (projFiles.Length > 0)
            {
                foreach (string projFile in projFiles)
                {
                    var xmlDocument = new XmlDocument();
                    // Loading does not fetch external resources such as DTDs referenced by a
                    // project file.
                    xmlDocument.XmlResolver = null;
                    xmlDocument.Load(projFile);

                    var xmlnsManager = new XmlNamespaceManager(xmlDocument.NameTable);
                    // The XPath needs this prefix because the project elements are in the MSBuild
                    // namespace; a project file without that namespace yields no nodes.
                    xmlnsManager.AddNamespace("tns", NameSpace);

                    var nodes = xmlDocument.SelectNodes("/tns:Project/tns:ItemGroup/tns:Content", xmlnsManager);

                    if (nodes != null && nodes.Count > 0)
                    {
                        foundResxFiles.AddRange(nodes.Cast<XmlNode>().Where(node => node != null
                            && node.Attributes != null
                            && node.Attributes["Include"] != null
                            && !string.IsNullOrEmpty(node.Attributes["Include"].Value)
                            && node.Attributes["Include"].Value.EndsWith(".resx"))
                            .Select(node => System.IO.Path.Combine(System.IO.Path.GetDirectoryName(projFile), node.Attributes["Include"].Value)));
                    }
                }
            }
            else
            {
                // Full paths, so trimming rootPath later leaves paths relative to the root.
                foundResxFiles.AddRange(Directory.GetFiles(rootDir, "*.resx", SearchOption.AllDirectories).Select(s => System.IO.Path.GetFullPath(s)));
            }

            // A file listed in several projects appears more than once; the grouping step keeps
            // only its first occurrence per language.
            return foundResxFiles;
        }

        // converter of a string to byte array
        public static byte[] StrToByteArray(string str)
        {
            // UTF-8 bytes of the string; used to feed the CRC32 hash of each translation.
            var encoding = new System.Text.UTF8Encoding();
            return encoding.GetBytes(str);
        }
    }
}
