/*
 * Reports whether the WebView2 runtime is present by asking the injected environment service for
 * the available browser version string. A non-empty string means the runtime is installed. A
 * runtime-not-found exception maps to false. Any other exception is logged with its stack trace
 * and rethrown. The parameterless constructor wires in the default environment and installer log
 * services.
 */
using System;
using System.Diagnostics;
using JetBrains.Annotations;
using Microsoft.Web.WebView2.Core;
using VideoOS.ProcessingServer.Plugin.Admin.WarningWizardPage.Properties;

namespace VideoOS.ProcessingServer.Plugin.Admin.WarningWizardPage.Services
{
    /// <inheritdoc />
    internal sealed class WebView2Service : IWebView2Service
    {
        #region Private fields and constants

        [NotNull] private readonly ICoreWebView2EnvironmentService _coreWebView2EnvironmentService;
        [NotNull] private readonly ILogService _logService;

        #endregion

        #region Constructors

        /// <inheritdoc />
        public WebView2Service() : this(new CoreWebView2EnvironmentService(),  new InstallerLogService())
        {
        }

        /// <summary>
        /// Default constructor 
        /// </summary>
        /// <param name="coreWebView2EnvironmentService"><see cref="ICoreWebView2EnvironmentService"/></param>
        /// <param name="logService"><see cref="ILogService"/></param>
        public WebView2Service([NotNull] ICoreWebView2EnvironmentService coreWebView2EnvironmentService, [NotNull] ILogService logService)
        {
            // Both dependencies are required, and a null argument fails here rather than on first
            // use of the property.
            _coreWebView2EnvironmentService = coreWebView2EnvironmentService ?? throw new ArgumentNullException(nameof(coreWebView2EnvironmentService));
            _logService = logService ?? throw new ArgumentNullException(nameof(logService));

            _coreWebView2EnvironmentService = coreWebView2EnvironmentService;
            _logService = logService;
        }

        #endregion

        #region Public properties

        /// <inheritdoc />
        public bool IsWebView2RuntimeInstalled
        {
            get
            {
                var result = false;
                try
                {
                    // The version string is read again on every property access, so the result
                    // tracks an install or uninstall made while the program runs; a null or empty
                    // string counts as not installed.
                    result = !string.IsNullOrEmpty(_coreWebView2EnvironmentService.AvailableBrowserVersionString);
                }
                catch (WebView2RuntimeNotFoundException)
                {
                    // A missing runtime is an expected outcome, so it is reported as false without
                    // logging.
                    return false;
                }
                catch (Exception exception)
                {
                    _logService.Write($"Error at {nameof(WebView2Service)} - {nameof(IsWebView2RuntimeInstalled)} - message:{exception.Message}", exception.StackTrace ?? "", TraceEventType.Error);
                    // Other failures are not turned into false; they reach the caller after the
                    // log entry is written.
                    throw;
                }
                return result;
            }
        }

        #endregion
    }
}
