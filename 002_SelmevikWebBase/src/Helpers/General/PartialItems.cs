namespace Selmevik.Web.Base.Helpers.General
{
    /// <summary>
    /// A partial view to be rendered inside a container.
    /// </summary>
    public class PartialItems
    {
        /// <summary>
        /// Container property
        /// </summary>
        public string Container { get; set; }

        /// <summary>
        /// Controller property
        /// </summary>
        public string Controller { get; set; }

        /// <summary>
        /// Action property
        /// </summary>
        public string Action { get; set; }

        /// <summary>
        /// ControllerNamespace property
        /// </summary>
        public string ControllerNamespace { get; set; }

        /// <summary>
        /// ControllerAssembly property
        /// </summary>
        public string ControllerAssembly { get; set; }

        /// <summary>
        /// AreaName property
        /// </summary>
        public string AreaName { get; set; }
    }
}
