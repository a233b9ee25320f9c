/*
 * Describes a keyed list of JavaScript file entries read from XML configuration, built like the
 * CSS file list but without a browser attribute. JavascriptFilesList is the collection that the
 * configuration system fills by creating a JavscriptFile for each javscriptFile child element.
 * JavscriptFile exposes that element's attributes as get-only strings. Entries are keyed by the
 * required id attribute, which both lookups by key and Remove use, while the list reports itself
 * writable so code can add or remove entries after loading.
 */
using System.Configuration;

namespace Selmevik.Web.Base.Configs
{

    /// <summary>
    /// The configuration XML must use the tag javscriptFile spelled exactly as here, case included;
    /// AddItemName and the ElementName override use the same string.
    /// </summary>
    [ConfigurationCollection(typeof(JavscriptFile), CollectionType = ConfigurationElementCollectionType.BasicMapAlternate, AddItemName = "javscriptFile")]
    public class JavascriptFilesList
        : ConfigurationElementCollection
    {

        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string JavscriptFilePropertyName = "javscriptFile";

        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public override ConfigurationElementCollectionType CollectionType
        {
            get
            {
                // BasicMapAlternate makes each entry a plain javscriptFile element instead of add,
                // remove and clear directives, and lists inherited entries after local ones.
                return ConfigurationElementCollectionType.BasicMapAlternate;
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override string ElementName
        {
            get
            {
                return JavscriptFilePropertyName;
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override bool IsElementName(string elementName)
        {
            // Ordinal, case-sensitive comparison, so any other spelling of the tag, including
            // javascriptFile, is not taken as an entry.
            return (elementName == JavscriptFilePropertyName);
        }


        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override object GetElementKey(ConfigurationElement element)
        {
            // Entries are keyed by the required Id, so two scripts may share a name but not be
            // told apart by it; key lookups and Remove resolve through this.
            return ((JavscriptFile)(element)).Id;
        }

        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override ConfigurationElement CreateNewElement()
        {
            // Each matching child element becomes a JavscriptFile before its attributes are read,
            // which keeps the casts in this class valid.
            return new JavscriptFile();
        }

        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public JavscriptFile this[int index]
        {
            get
            {
                // BaseGet(int) throws ConfigurationErrorsException when the index is negative or
                // past the last entry.
                return (JavscriptFile)BaseGet(index);
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public JavscriptFile this[object id]
        {
            get
            {
                // Returns null when no entry has the given id, so the result needs a null check
                // before use.
                return (JavscriptFile)BaseGet(id);
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public void Add(JavscriptFile javscriptFile)
        {
            // BaseAdd keys the element through GetElementKey, so its Id must be readable first.
            BaseAdd(javscriptFile);
        }
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public void Remove(JavscriptFile javscriptFile)
        {
            // Matches by key, not by reference, so any JavscriptFile with the same Id removes the
            // stored entry. A null argument throws NullReferenceException when its Id is read.
            BaseRemove(GetElementKey(javscriptFile));
        }

        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public override bool IsReadOnly()
        {
            // Returning false stops the base class's read-only checks from rejecting Add and
            // Remove on a list taken from loaded configuration.
            return false;
        }

    }

    /// <summary>
    /// One javscriptFile element. Each getter reads through the base indexer with the constants
    /// below, which must match the names in the ConfigurationProperty attributes.
    /// </summary>
    public class JavscriptFile
        : ConfigurationElement
    {

        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string NamePropertyName = "name";

        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string PathPropertyName = "path";

        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string AreaPropertyName = "area";

        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string ControllerPropertyName = "controller";

        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string ActionPropertyName = "action";

        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string IdPropertyName = "id";

        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public override bool IsReadOnly()
        {
            // Returning false means the element is not treated as locked after loading, although
            // this class has no setters.
            return false;
        }

        /// <summary>
        ///  (required)
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [global::System.ComponentModel.Description(@"The Name.")]
        [global::System.ComponentModel.ReadOnly(true)]
        [ConfigurationProperty("name", IsRequired = true, IsKey = false, IsDefaultCollection = false)]
        public virtual global::System.String Name
        {
            get
            {
                // Required, so an element without a name attribute fails to load; the list key is
                // Id, not this.
                return (global::System.String)(base[NamePropertyName]);
            }
        }

        /// <summary>
        ///  (optional)
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [global::System.ComponentModel.Description(@"The Path.")]
        [global::System.ComponentModel.ReadOnly(true)]
        [ConfigurationProperty("path", IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual global::System.String Path
        {
            get
            {
                return (global::System.String)(base[PathPropertyName]);
            }
        }

        /// <summary>
        ///  (optional)
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [global::System.ComponentModel.Description(@"The Area.")]
        [global::System.ComponentModel.ReadOnly(true)]
        [ConfigurationProperty("area", IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual global::System.String Area
        {
            get
            {
                // Area, Controller and Action are separate optional strings; this class neither
                // combines nor validates them.
                return (global::System.String)(base[AreaPropertyName]);
            }
        }

        /// <summary>
        ///  (optional)
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [global::System.ComponentModel.Description(@"The Controller.")]
        [global::System.ComponentModel.ReadOnly(true)]
        [ConfigurationProperty("controller", IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual global::System.String Controller
        {
            get
            {
                return (global::System.String)(base[ControllerPropertyName]);
            }
        }

        /// <summary>
        ///  (optional)
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [global::System.ComponentModel.Description(@"The Action.")]
        [global::System.ComponentModel.ReadOnly(true)]
        [ConfigurationProperty("action", IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual global::System.String Action
        {
            get
            {
                return (global::System.String)(base[ActionPropertyName]);
            }
        }

        /// <summary>
        ///  (required) (Key)
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [global::System.ComponentModel.Description(@"The Id.")]
        [global::System.ComponentModel.ReadOnly(true)]
        [ConfigurationProperty("id", IsRequired = true, IsKey = true, IsDefaultCollection = false)]
        public virtual global::System.String Id
        {
            get
            {
                // Required key that GetElementKey returns; an element without an id attribute
                // fails to load instead of entering the list unkeyed.
                return (global::System.String)(base[IdPropertyName]);
            }
        }
    }

}
