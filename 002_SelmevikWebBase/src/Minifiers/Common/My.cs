/*
 * Holds a single process-wide Unity container and settings collection, both created lazily under
 * one shared lock. Settings first maps ISettingsSource to SettingsSourceAppSettings, then resolves
 * it.
 */
using Selmevik.Web.Base.Minifiers.Settings;
using Microsoft.Practices.Unity;

namespace Selmevik.Web.Base.Minifiers.Common
{
    public class My
    {
        private static readonly object SyncRoot = new object();

        private static IUnityContainer container;

        public static IUnityContainer TypeContainer
        {
            get
            {
                // Monitor locks are reentrant, so Settings can call this getter while already
                // holding SyncRoot.
                lock (SyncRoot)
                {
                    if (container == null)
                    {
                        container = new UnityContainer();
                    }

                    return container;
                }
            }
        }

        private static SettingsCollection settings;

        public static SettingsCollection Settings
        {
            get
            {
                lock (SyncRoot)
                {
                    if (settings == null)
                    {
                        // The registration runs only on first access to Settings, just before the
                        // source is resolved.
                        TypeContainer.RegisterType<ISettingsSource, SettingsSourceAppSettings>();

                        settings = new SettingsCollection(TypeContainer.Resolve<ISettingsSource>());
                    }

                    return settings;
                }
            }
        }
    }
}
