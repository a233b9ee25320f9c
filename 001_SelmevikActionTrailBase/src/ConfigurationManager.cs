/*
 * Process-wide holder for the Unity dependency container. Instance lazily creates the single
 * object under a lock. Initialize then either builds a container from the "unity" configuration
 * section or accepts one supplied by the caller. After that, the parameterless form returns at
 * once. Destroy drops the static instance, so the next Instance call yields a new, uninitialized
 * object.
 */
using System.Configuration;
using Microsoft.Practices.Unity;

namespace Selmevik.ActionTrail.Base
{
    public class ConfigurationManager
    {
        private static ConfigurationManager instance;

        private static readonly object instanceLock = new object();

        private ConfigurationManager()
        { }

        public static ConfigurationManager Instance
        {
            get
            {
                // Every read takes the lock, so two concurrent first calls cannot create two
                // instances.
                lock (instanceLock)
                {
                    if (instance == null)
                    {
                        instance = new ConfigurationManager();
                    }
                    return instance;
                }
            }
        }

        /// <summary>
        /// A container assigned here before the parameterless Initialize is kept, and configuration
        /// is not read.
        /// </summary>
        public UnityContainer UnityContainer { get; set; }

        private bool isInitialized = false;

        private object lockObject = new object();

        public static void Destroy()
        {
            instance = null;
        }

        public void Initialize()
        {
            lock (this.lockObject)
            {
                if (this.isInitialized)
                {
                    return;
                }

                if (this.UnityContainer == null)
                {
                    this.UnityContainer = new UnityContainer();
                    // Full qualification is needed because this class's own name hides
                    // System.Configuration.ConfigurationManager.
                    var section = (Microsoft.Practices.Unity.Configuration.UnityConfigurationSection)System.Configuration.ConfigurationManager.GetSection("unity");
                    if (section == null)
                    {
                        throw new ConfigurationErrorsException("Missing 'unity' section in configuration file.");
                    }
                    // Loads the container element named "ServiceSettings" from the section into
                    // the new container.
                    section.Configure(this.UnityContainer, "ServiceSettings");
                }

                this.isInitialized = true;
            }
        }

        /// <summary>
        /// Replaces any existing container and marks the object initialized, even if it already
        /// was. A null container throws before anything changes.
        /// </summary>
        public void Initialize(UnityContainer unityContainer)
        {
            lock (this.lockObject)
            {
                if (unityContainer == null)
                {
                    throw new System.ArgumentNullException("unityContainer");
                }

                this.UnityContainer = unityContainer;
                this.isInitialized = true;
            }
        }
    }
}
