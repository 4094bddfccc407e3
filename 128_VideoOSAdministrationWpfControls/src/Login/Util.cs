/*
 * Loads an embedded resource of this assembly as an ImageSource.
 */
using System.IO;
using System.Reflection;
using System.Windows.Media;

namespace VideoOS.Administration.WpfControls.Login
{
    internal static class Util
    {
        internal static ImageSource LoadImage(string resourceName)
        {
            return LoadImage(Assembly.GetExecutingAssembly(), resourceName);
        }

        private static ImageSource LoadImage(Assembly assembly, string resourceName)
        {
            // For example, "Login.resources.Error.png" becomes the assembly's simple name followed
            // by ".Login.resources.Error.png".
            string resource = assembly.GetName().Name + "." + resourceName;
            using (Stream stream = assembly.GetManifestResourceStream(resource))
            {
                var ifc = new ImageSourceConverter();
                return ifc.ConvertFrom(stream) as ImageSource;
            }
        }
    }
}
