/*
 * Serves the installer's localized strings through a ResourceManager that is created on first use
 * and bound to this assembly's embedded resource set.
 */
namespace VideoOS.Installer.StartIIS7.Properties
{
    /// <summary>
    /// The program's strings, read in the current UI culture.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("VideoOS.Installer.StartIIS7.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static string StartIIS7_ErrorOccurred
        {
            // GetString looks the name up in the current UI culture, falls back to the neutral
            // resources, and returns null if the name is absent.
            get { return ResourceManager.GetString("StartIIS7_ErrorOccurred"); }
        }
    }
}
