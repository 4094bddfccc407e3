namespace VideoOS.ProcessingServer.Plugin.Admin.WarningWizardPage.Services
{
    /// <summary>
    /// Tells whether the WebView2 runtime is installed on this machine.
    /// </summary>
    internal interface IWebView2Service
    {
        bool IsWebView2RuntimeInstalled { get; }
    }
}
