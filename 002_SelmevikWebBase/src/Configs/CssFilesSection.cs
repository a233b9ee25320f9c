/*
 * Describes a keyed list of CSS file entries read from XML configuration. CssFilesList is the
 * collection that the configuration system fills by creating a CssFile for each cssFile child
 * element. CssFile exposes that element's attributes as strings through the base indexer. Entries
 * are keyed by their required id attribute, so lookups by key and Remove both go through Id. Entry
 * properties have getters only, so their values come from the configuration source, while the list
 * reports itself writable so code can add or remove entries at run time.
 */
using System.Configuration;

namespace Selmevik.Web.Base.Configs
{

    /// <summary>
    /// AddItemName here and the ElementName override below both use "cssFile", so the collection
    /// metadata and the element name the collection matches describe the same XML tag.
    /// </summary>
    [ConfigurationCollection(typeof(CssFile), CollectionType = ConfigurationElementCollectionType.BasicMapAlternate, AddItemName = "cssFile")]
    public class CssFilesList
        : ConfigurationElementCollection
    {

        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string CssFilePropertyName = "cssFile";

        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public override ConfigurationElementCollectionType CollectionType
        {
            get
            {
                // BasicMapAlternate makes each entry a plain cssFile element rather than add,
                // remove and clear directives, and it lists inherited entries after the ones
                // declared at the current level.
                return ConfigurationElementCollectionType.BasicMapAlternate;
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override string ElementName
        {
            get
            {
                return CssFilePropertyName;
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override bool IsElementName(string elementName)
        {
            // The comparison is ordinal and case-sensitive, so a child written as CssFile or
            // cssfile is not taken as an entry.
            return (elementName == CssFilePropertyName);
        }


        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override object GetElementKey(ConfigurationElement element)
        {
            // The key is the required Id, not Name, so two entries may share a name but are told
            // apart by id; BaseGet(object) and Remove both resolve through this key.
            return ((CssFile)(element)).Id;
        }

        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override ConfigurationElement CreateNewElement()
        {
            // The configuration system calls this for each matching child element before reading
            // its attributes, so every stored entry is a CssFile and the casts in this class hold.
            return new CssFile();
        }

        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public CssFile this[int index]
        {
            get
            {
                // Positional access; BaseGet(int) throws ConfigurationErrorsException when the
                // index is negative or past the last entry.
                return (CssFile)BaseGet(index);
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public CssFile this[object id]
        {
            get
            {
                // Lookup by id; when no entry has that key, BaseGet returns null, so callers must
                // check the result before reading its properties.
                return (CssFile)BaseGet(id);
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public void Add(CssFile cssFile)
        {
            // BaseAdd keys the new element through GetElementKey, so its Id must be readable
            // before it is added.
            BaseAdd(cssFile);
        }
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public void Remove(CssFile cssFile)
        {
            // Removal matches by key, not by reference, so passing any CssFile with the same Id
            // removes the stored entry. A null argument throws NullReferenceException when
            // GetElementKey reads its Id.
            BaseRemove(GetElementKey(cssFile));
        }

        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public override bool IsReadOnly()
        {
            // Returning false keeps the base class's read-only checks from rejecting Add and
            // Remove on a list taken from loaded configuration.
            return false;
        }

    }

    /// <summary>
    /// One cssFile element. Each property reads its attribute through the base indexer using the
    /// constants below, so each constant must match the name given in that property's
    /// ConfigurationProperty attribute.
    /// </summary>
    public class CssFile
        : ConfigurationElement
    {

        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string NamePropertyName = "name";

        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string PathPropertyName = "path";

        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string BrowserPropertyName = "browser";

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
                // Required, so an element without a name attribute fails to load; unlike Id, it
                // plays no part in keying the list.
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
        [global::System.ComponentModel.Description(@"The Browser.")]
        [global::System.ComponentModel.ReadOnly(true)]
        [ConfigurationProperty("browser", IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual global::System.String Browser
        {
            get
            {
                return (global::System.String)(base[BrowserPropertyName]);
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
            // Area, Controller and Action are independent optional strings; this class neither
            // combines them nor checks them against each other.
            get
            {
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
                // Required key that GetElementKey returns; an element missing its id attribute
                // fails to load rather than entering the list without a key.
                return (global::System.String)(base[IdPropertyName]);
            }
        }
    }

}
