using System;
using Microsoft.Web.WebView2.Core;

namespace VideoOS.ProcessingServer.Plugin.Admin.WarningWizardPage.Services
{
    /// <inheritdoc />
    internal sealed class CoreWebView2EnvironmentService : ICoreWebView2EnvironmentService
    {
        /// <inheritdoc />
        public string AvailableBrowserVersionString
        {
            get
            {
                try
                {
                    return CoreWebView2Environment.GetAvailableBrowserVersionString();
                }
                catch (DllNotFoundException exception)
                {
                    // Where the WebView2 loader (a Windows library) cannot be loaded, no runtime
                    // can be found either.
                    throw new WebView2RuntimeNotFoundException(exception);
                }
            }
        }
    }
}
