/*
 * Reads one partial entry of a PartialsContainer: which controller and action to render,
 * optionally which controller namespace and assembly, and which themes it is shown in or excluded
 * from. All values are read-only strings taken through the base indexer. The parent container
 * builds its key from the namespace, controller and action.
 */
namespace Selmevik.Web.Base.Configs
{
    #region Using Directives

    using System.Configuration;

    #endregion

    /// <summary>
    /// A partial: the child action rendered in a container, with its theme filters.
    /// </summary>
    public class Partial : ConfigurationElement
    {
        #region Constants

        internal const string ControllerPropertyName = "controller";

        internal const string ActionPropertyName = "action";

        internal const string ControllerNamespacePropertyName = "controllerNamespace";

        internal const string ControllerAssemblyPropertyName = "controllerAssembly";

        internal const string ShowInThemesPropertyName = "showInThemes";

        internal const string ExcludeFromThemesPropertyName = "excludeFromThemes";

        #endregion

        #region Properties

        /// <summary>
        /// Controller and action are required, and loading fails with a configuration error when
        /// either is missing.
        /// </summary>
        [ConfigurationProperty(ControllerPropertyName, IsRequired = true, IsKey = false, IsDefaultCollection = false)]
        public virtual string Controller => ((string)(base[ControllerPropertyName]));

        [ConfigurationProperty(ActionPropertyName, IsRequired = true, IsKey = false, IsDefaultCollection = false)]
        public virtual string Action => ((string)(base[ActionPropertyName]));

        /// <summary>
        /// Namespace and assembly are optional. The namespace is part of the container's key, but
        /// the assembly is not.
        /// </summary>
        [ConfigurationProperty(ControllerNamespacePropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual string ControllerNamespace => ((string)(base[ControllerNamespacePropertyName]));

        [ConfigurationProperty(ControllerAssemblyPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual string ControllerAssembly => ((string)(base[ControllerAssemblyPropertyName]));

        /// <summary>
        /// The theme filters stay raw strings here and play no part in the container's key.
        /// </summary>
        [ConfigurationProperty(ShowInThemesPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual string ShowInThemes => ((string)(base[ShowInThemesPropertyName]));

        [ConfigurationProperty(ExcludeFromThemesPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual string ExcludeFromThemes => ((string)(base[ExcludeFromThemesPropertyName]));

        #endregion
    }
}
