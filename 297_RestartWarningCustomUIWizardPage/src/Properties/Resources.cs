/*
 * Gives lazy, shared access to the plug-in's resource table, which is built once from the
 * assembly's embedded resources on first use.
 */
namespace RestartWarningCustomUIWizardPage.Properties
{
    /// <summary>
    /// The plug-in's resources; Culture selects the language they are read in.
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
                    // The name must match the embedded resource's full name, or a later string
                    // lookup throws MissingManifestResourceException.
                    resourceMan = new global::System.Resources.ResourceManager("RestartWarningCustomUIWizardPage.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture { get; set; }
    }
}
