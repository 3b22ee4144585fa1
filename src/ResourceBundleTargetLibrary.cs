/*
 * Supplies one lazily created resource bundle for the library and gives the base class the name of
 * its string resources.
 */
using System;
using AlraLio.Localization;

namespace TargetLibrary
{
    public class ResourceBundleTargetLibrary : ResourceBundle
    {
        /// <summary>
        /// Private, so instances come only from the static getter.
        /// </summary>
        private ResourceBundleTargetLibrary ()
        { }

        private static ResourceBundleTargetLibrary m_resourceBundle;
        private const String RESX_LOCATION = "TargetLibrary.TargetLibraryStrings";

        /// <summary>
        /// The first call creates the instance; later calls return that same one.
        /// </summary>
        internal static ResourceBundle GetResourceBundleTargetLibrary() {
            if (m_resourceBundle == null)
                m_resourceBundle = new ResourceBundleTargetLibrary();

            return m_resourceBundle;
        }

        protected override string GetResXStringLocation()
        {
            return RESX_LOCATION;
        }
    }
}
