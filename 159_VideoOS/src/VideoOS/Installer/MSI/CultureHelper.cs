/*
 * Sets the culture the generated Resources class uses for its string lookups.
 */
using System.Globalization;
using VideoOS.Installer.MSI.Properties;

namespace VideoOS.Installer.MSI
{
    public class CultureHelper
    {
        public static void SetCulture(CultureInfo culture)
        {
            Resources.Culture = culture;
        }
    }
}
