/*
 * Loads embedded images from the executing assembly. The internal overload picks the assembly, and
 * the private one prefixes the resource name with that assembly's simple name and a dot, then
 * decodes the stream through ImageSourceConverter.
 */
using System.IO;
using System.Reflection;
using System.Windows.Media;

namespace VideoOS.UI.Common.WPF.Frontpage
{
    static class Util
    {
        internal static ImageSource LoadImage(string resourceName)
        {
            var asm = Assembly.GetExecutingAssembly();

            return LoadImage(asm, resourceName);
        }

        private static ImageSource LoadImage(Assembly assembly, string resourceName)
        {
            using (Stream stream = assembly.GetManifestResourceStream(assembly.GetName().Name + "." + resourceName))
            {
                ImageSourceConverter imageSourceConverter = new ImageSourceConverter();
                return imageSourceConverter.ConvertFrom(stream) as ImageSource;
            }
        }
    }
}
