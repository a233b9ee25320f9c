using System.Configuration;

namespace Selmevik.Web.Base.Configs
{
    /// <summary>
    /// Route data list configuration element collection class.
    /// </summary>
    [ConfigurationCollection(typeof(RouteData), CollectionType = ConfigurationElementCollectionType.BasicMapAlternate, AddItemName = "routeData")]
    public class ActionInterceptorList : ConfigurationElementCollection
    {
        /// <summary>
        /// Route data property name.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string RouteDataPropertyName = "routeData";

        /// <summary>
        /// Must stay equal to the CollectionType in the class attribute. Inherited route entries
        /// are listed after the ones declared locally.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public override ConfigurationElementCollectionType CollectionType
        {
            get
            {
                return ConfigurationElementCollectionType.BasicMapAlternate;
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override string ElementName
        {
            get
            {
                return RouteDataPropertyName;
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override bool IsElementName(string elementName)
        {
            // Exact, case-sensitive match, so only "routeData" elements become items.
            return elementName == RouteDataPropertyName;
        }

        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override object GetElementKey(ConfigurationElement element)
        {
            // Entries are keyed by RouteData.Id, so lookup by id and Remove both match on that
            // value.
            return ((RouteData)element).Id;
        }

        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override ConfigurationElement CreateNewElement()
        {
            return new RouteData();
        }

        /// <summary>
        /// Getor for element, from the collection by element index.
        /// </summary>
        /// <param name="index">The element index.</param>
        /// <returns>The <see cref="RouteData"/>.</returns>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public RouteData this[int index]
        {
            get
            {
                // Throws when the index is outside 0 to Count - 1.
                return (RouteData)BaseGet(index);
            }
        }

        /// <summary>
        /// Getor for element, from the collection by element id.
        /// </summary>
        /// <param name="id">The element id.</param>
        /// <returns><see cref="RouteData"/></returns>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public RouteData this[object id]
        {
            get
            {
                // Returns null when no entry has this id.
                return (RouteData)BaseGet(id);
            }
        }

        /// <summary>
        /// Add element to the collection.
        /// </summary>
        /// <param name="routeData">The element to add in collection.</param>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public void Add(RouteData routeData)
        {
            BaseAdd(routeData);
        }

        /// <summary>
        /// Remove element from the collection.
        /// </summary>
        /// <param name="routeData">The element to remove from collection.</param>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public void Remove(RouteData routeData)
        {
            // The key is read from the argument, so any element with the same Id removes the
            // stored entry.
            BaseRemove(GetElementKey(routeData));
        }

        /// <summary>
        /// Returning false lets Add and Remove change a section obtained at runtime instead of
        /// being rejected as read-only.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public override bool IsReadOnly()
        {
            return false;
        }
    }
}
