namespace VideoOS.Installer.VCRedistributableInstallPlugin.Properties
{
    /// <summary>
    /// The task's texts (Resources.resx beside this file): the progress message and the error of a
    /// package that fails to run.
    /// </summary>
    internal static class Resources
    {
        private static readonly global::System.Resources.ResourceManager ResourceManager =
            new global::System.Resources.ResourceManager("VideoOS.Installer.VCRedistributableInstallPlugin.Properties.Resources", typeof(Resources).Assembly);

        /// <summary>
        /// "Installing {0}...", {0} the package's name.
        /// </summary>
        internal static string Installing => ResourceManager.GetString("Installing");

        /// <summary>
        /// {0} the package's name, {1} the error.
        /// </summary>
        internal static string InstallError => ResourceManager.GetString("InstallError");
    }
}
