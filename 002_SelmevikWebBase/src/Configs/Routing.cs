namespace Selmevik.Web.Base.Configs
{
    using System.Configuration;
    using System.CodeDom.Compiler;
    using System.ComponentModel;

    /// <summary>
    /// This class represents the Routing element.
    /// </summary>
    public partial class Routing : ConfigurationElement
    {
        #region Property Name Constants

        /// <summary>
        /// This constant stores the name for the RoutesIgnoreList property.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string RoutesIgnoreListPropertyName = "routesIgnoreList";

        /// <summary>
        /// This constant stores the name for the RouteAreasList property.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string RouteAreasListPropertyName = "routeAreasList";
        #endregion

        #region ConfigurationElementCollection Methods

        /// <summary>
        /// This method determines if the configuration element is readonly.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public override bool IsReadOnly() 
        {
            return false;
        }
        #endregion

        #region Routing Properties

        /// <summary>
        /// Sets or retrieves the RoutesIgnoreList of the configuration element.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [Description("The RoutesIgnoreList.")]
        [ConfigurationProperty(RoutesIgnoreListPropertyName,
            IsRequired=false)]
        public virtual RoutesIgnoreList RoutesIgnoreList
        {
            get
            {
                return ((RoutesIgnoreList)(base[RoutesIgnoreListPropertyName]));
            }
            set
            {
                base[RoutesIgnoreListPropertyName] = value;
            }
        }

        /// <summary>
        /// Sets or retrieves the RouteAreasList of the configuration element.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [Description("The RouteAreasList.")]
        [ConfigurationProperty(RouteAreasListPropertyName,
            IsRequired=true,
            IsKey=true)]
        public virtual RouteAreasList RouteAreasList
        {
            get
            {
                return ((RouteAreasList)(base[RouteAreasListPropertyName]));
            }
            set
            {
                base[RouteAreasListPropertyName] = value;
            }
        }
        #endregion
    }
}
