using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using VideoOS.Installer.Common.Exceptions;
using VideoOS.Installer.Interfaces.Content;
using VideoOS.Installer.Logging;
using VideoOS.Installer.Manager;
using VideoOS.Installer.UI.Framework;
using VideoOS.Installer.UI.Properties;

namespace VideoOS.Installer.UI.ErrorHandling
{
	/// <summary>
	/// Error handler.
	/// </summary>
	public class ErrorHandler
	{
        /// <summary>
        /// Gets or sets the flow manager.
        /// </summary>
	    public static FlowManager FlowManager { get; set; }

		/// <summary>
		/// Shows the error.
		/// </summary>
		public static void ShowError()
		{
			// Shows whatever ErrorInfo currently holds, so the caller must have set it beforehand;
			// otherwise the page shows the previous error or nothing.
			FlowManager.TriggerEvent("ErrorOccured");
		}

		/// <summary>
		/// Shows the error.
		/// </summary>
		/// <param name="headLine">The head line.</param>
		/// <param name="subLine">The sub line.</param>
		/// <param name="action">The action.</param>
		/// <param name="errorText">The error text.</param>
        /// <param name="enablePreviousButton">Enable previous button.</param>
        public static void ShowError(string headLine, string subLine, ErrorAction action, string errorText, bool enablePreviousButton)
		{
			ErrorInfo.SetErrorInfo(headLine, subLine, action, errorText, enablePreviousButton);
			// The state is set before the event is triggered so the error page reads the new
			// values when it opens.
			FlowManager.TriggerEvent("ErrorOccured");
		}


        /// <summary>
        /// Shows the error.
        /// </summary>
        /// <param name="headline">The head line.</param>
        /// <param name="subLineWithLinks">The sub line</param>
        /// <param name="enablePreviousButton">Enable previous button.</param>
        public static void ShowError(string headline, ContentLinkText subLineWithLinks, bool enablePreviousButton)
	    {
	        ErrorInfo.SetErrorInfo(headline, subLineWithLinks, enablePreviousButton);
            FlowManager.TriggerEvent("ErrorOccured");
	    }

		/// <summary>
		/// Show an unexpected error.
		/// </summary>
		/// <param name="exception">The exception that should be displayed.</param>
		/// <exception cref="ArgumentNullException"><paramref name="exception"/> cannot be <c>null</c> (<c>Nothing</c> in Visual Basic).</exception>
		[SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope",
			Justification = "It is handled by InstallerManager")]
		public static void ShowError(Exception exception)
		{
			if (exception == null)
			{
				throw new ArgumentNullException("exception");
			}

			// The order matters: a UIFrameworkErrorException is checked first, and a
			// DetailedErrorException, direct or as the immediate inner exception, wins over the
			// LocalizedException and general paths.
			if (exception is UIFrameworkErrorException)
			{
				ShowUIFrameworkErrorException((UIFrameworkErrorException)exception);
			}
			else if (exception is DetailedErrorException || exception.InnerException is DetailedErrorException)
			{
				// Only one level of InnerException is examined; a DetailedErrorException nested
				// deeper falls through to the later branches.
				var detailedException = exception as DetailedErrorException ?? exception.InnerException as DetailedErrorException;
				ShowDetailedErrorException(detailedException);
			}
			else if (exception is LocalizedException)
			{
				ShowLocalizedException((LocalizedException)exception);
			}
			else
			{
				ShowGeneralException(exception);
			}
		}

        /// <summary>
        /// Show uninstallation exception
        /// </summary>
        /// <param name="ex">The exception that should be displayed.</param>
        public static void ShowUninstallationError(Exception ex)
        {
            // Always disables the Previous button, because an uninstall failure offers no step to
            // go back to.
            ShowErrorWithDetails(string.Format(Resources.ErrorMessage_GeneralErrorUninstallLabelSubLine,
                VersionFormat.GetNeutralProductName()),
                ex.Message,
                false);
        }

        private static void ShowUIFrameworkErrorException(UIFrameworkErrorException exception)
        {
            ShowErrorWithDetails(Resources.ErrorMessage_GeneralErrorLabelSubLine,
                exception.Message, exception.EnablePreviousButton);
        }

        private static void ShowDetailedErrorException(DetailedErrorException exception)
        {
            // Detailed errors carry their own link text and get no view-log action or error text,
            // unlike the other branches.
            ShowError(exception.ErrorTitle, exception.ErrorBody, exception.EnablePreviousButton);
        }

        private static void ShowLocalizedException(LocalizedException exception)
        {
            // Uses DisplayMessage instead of Message so the localized text is shown.
            ShowErrorWithDetails(Resources.ErrorMessage_GeneralErrorLabelSubLine, exception.DisplayMessage, false);
        }

        private static void ShowGeneralException(Exception exception)
        {
            ShowErrorWithDetails(Resources.ErrorMessage_GeneralErrorLabelSubLine, exception.Message, false);
        }

		private static void ShowErrorWithDetails(string errorLabelSubLine, string errorDetails, bool enablePreviousButton)
		{
            // An empty or null detail string yields empty error text rather than a format with a
            // blank value. Every path through here offers a button that opens the current log file
            // in Notepad.
            ShowError(Resources.ErrorMessage_GeneralErrorLabelHeadLine, errorLabelSubLine,
                new ViewLogAction(LogManager.GetLogFilename()),
                string.IsNullOrEmpty(errorDetails) ? string.Empty : string.Format(CultureInfo.CurrentCulture, Resources.ErrorMessage_GeneralErrorLabelMessage, errorDetails),
                enablePreviousButton);
		}
	}
}
