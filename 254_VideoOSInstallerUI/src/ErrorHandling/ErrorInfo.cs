using System.Collections.Generic;
using VideoOS.Installer.Interfaces.Content;

namespace VideoOS.Installer.UI.ErrorHandling
{
    /// <summary>
    /// <see cref="ErrorInfo"/> stores all information need for error reporting in the installer UI.
    /// </summary>
    public static class ErrorInfo
    {
        /// <summary>
        /// Gets or sets the head line.
        /// </summary>
        public static string HeadLine { get; set; }

        /// <summary>
        /// Gets or sets the sub line.
        /// </summary>
        public static string SubLine { get; set; }

        /// <summary>
        /// Gets or sets the sub line with hyperlinks.
        /// </summary>
        public static ContentLinkText SubLineLinkText { get; set; }

        /// <summary>
        /// Gets or sets the action.
        /// </summary>
        public static ErrorAction Action { get; set; }

        /// <summary>
        /// Gets or sets the error text.
        /// </summary>
        public static string ErrorText { get; set; }

        /// <summary>
        /// Gets or sets the value indicating whether the previous button should be shown.
        /// </summary>
        public static bool EnablePreviousButton { get; set; }

        /// <summary>
        /// Gets or sets the type of the error.
        /// </summary>
        public static ErrorType Type { get; set; }

        /// <summary>
        /// Gets or sets the prerequisites list for the error details.
        /// </summary>
        public static Dictionary<string, string> PrerequisitesList { get; set; }

        /// <summary>
        /// Sets the error info.
        /// </summary>
        /// <param name="headLine">The head line.</param>
        /// <param name="subLine">The sub line.</param>
        /// <param name="action">The action.</param>
        /// <param name="errorText">The error text.</param>
        /// <param name="enablePreviousButton">Enable previous button.</param>
        public static void SetErrorInfo(string headLine, string subLine, ErrorAction action, string errorText, bool enablePreviousButton)
        {
            HeadLine = headLine;
            SubLine = subLine;
            // This clears any link text left from an earlier error, so the plain SubLine is shown
            // instead of stale links.
            SubLineLinkText = null;
            Action = action;
            ErrorText = errorText;
            EnablePreviousButton = enablePreviousButton;
            // PrerequisitesList is left untouched here; with Type set to General, the page is
            // expected to ignore it.
            Type = ErrorType.General;
        }

        /// <summary>
        /// Sets the error info.
        /// </summary>
        /// <param name="headline">The head line.</param>
        /// <param name="subLineWithLinks">The sub line</param>
        /// <param name="enablePreviousButton">Enable previous button.</param>
        public static void SetErrorInfo(string headline, ContentLinkText subLineWithLinks, bool enablePreviousButton)
        {
            // Reuses the general setter so that every field is reset, then restores the link text
            // it clears. A null subLineWithLinks gives a null SubLine and a null SubLineLinkText.
            SetErrorInfo(headline, subLineWithLinks?.Text, (ErrorAction)null, (string)null, enablePreviousButton);
            // This must come after the call above, which sets SubLineLinkText to null.
            SubLineLinkText = subLineWithLinks;
        }

        /// <summary>
        /// Sets the missing prerequisite error info.
        /// </summary>
        /// <param name="headLine">The head line.</param>
        /// <param name="subLine">The sub line.</param>
        /// <param name="action">The action.</param>
        /// <param name="prerequisitesList">The prerequisites list for the error details.</param>
        /// <param name="enablePreviousButton">Enable previous button.</param>
        public static void SetMissingPrereqErrorInfo(string headLine, string subLine, ErrorAction action, Dictionary<string, string> prerequisitesList, bool enablePreviousButton)
        {
            // Unlike SetErrorInfo, this does not clear ErrorText or SubLineLinkText, so values
            // left from an earlier error remain stored alongside the prerequisites list.
            HeadLine = headLine;
            SubLine = subLine;
            Action = action;
            PrerequisitesList = prerequisitesList;
            EnablePreviousButton = enablePreviousButton;
            Type = ErrorType.MissingPrerequisites;
        }
    }
}
