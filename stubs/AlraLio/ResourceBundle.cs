// Stand-in for the program's localization library.
using System.Resources;

namespace AlraLio.Localization
{
    /// <summary>
    /// Looks up display strings, keyed by their English text, in a string table of the derived
    /// class's assembly.
    /// </summary>
    public abstract class ResourceBundle
    {
        private ResourceManager m_resourceManager;

        /// <summary>
        /// Returns the manifest resource name of the string table, without ".resources".
        /// </summary>
        protected abstract string GetResXStringLocation();

        /// <summary>
        /// Returns the table's text for the key, or the key itself when the table has no entry.
        /// </summary>
        public string GetString(string key)
        {
            if (m_resourceManager == null)
                m_resourceManager = new ResourceManager(GetResXStringLocation(), GetType().Assembly);
            return m_resourceManager.GetString(key) ?? key;
        }
    }
}
