using Microsoft.Web.WebView2.Core;

namespace VideoOS.ProcessingServer.Plugin.Admin.WarningWizardPage.Services
{
    /// <inheritdoc />
    internal sealed class CoreWebView2EnvironmentService : ICoreWebView2EnvironmentService
    {
        /// <inheritdoc />
        public string AvailableBrowserVersionString => CoreWebView2Environment.GetAvailableBrowserVersionString();
    }
}
