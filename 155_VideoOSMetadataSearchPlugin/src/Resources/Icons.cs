/*
 * Supplies icons stored as embedded resources of the executing assembly, looked up by full
 * manifest resource name.
 */
using System.Drawing;
using System.Reflection;

namespace VideoOS.MetadataSearch.Plugin.Resources
{
    internal static class Icons
    {
        private static Icon LoadIcon(string fileName)
        {
            using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(fileName))
            {
                return new Icon(stream);
            }
        }

        #region Icon Properties

        /// <summary>
        /// Expression-bodied, so every read loads the resource and builds a new Icon.
        /// </summary>
        public static Icon Location => LoadIcon("VideoOS.MetadataSearch.Plugin.Resources.Location.ico");

        #endregion
    }
}
