namespace VideoOS.ProcessingServer.Plugin.Admin.WarningWizardPage.Services
{
    /// <summary>
    /// The WebView2 environment of this machine.
    /// </summary>
    internal interface ICoreWebView2EnvironmentService
    {
        /// <summary>
        /// The version of the installed WebView2 runtime; throws WebView2RuntimeNotFoundException
        /// where none is installed.
        /// </summary>
        string AvailableBrowserVersionString { get; }
    }
}
