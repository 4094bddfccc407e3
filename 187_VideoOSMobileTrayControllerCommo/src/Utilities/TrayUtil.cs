/*
 * Static helpers for the tray UI: modal message boxes for errors, warnings and information that
 * one static flag can silence, a table of user-facing texts for common return codes, and a
 * select-all helper for text boxes. TrayServiceController reports service start and stop failures
 * through ReportError.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using static VideoOS.Mobile.TrayIconComm.TrayComm;
using VideoOS.Mobile.TrayController.Common.Resources;

namespace VideoOS.Mobile.TrayController.Common.Utilities
{
    public class TrayUtil
    {
        public delegate ServerStatus UpdateServerStatusDelegate();

        /// <summary>
        /// Only six return codes have text here; other codes have no entry, so a plain indexer
        /// lookup for them throws KeyNotFoundException.
        /// </summary>
        public static readonly Dictionary<CommonReturnCode, string> errorMessages = new Dictionary<CommonReturnCode, string>
        {
            {CommonReturnCode.NeedsConnection, Messages.MsgOperationNeedsConnection},
            {CommonReturnCode.ServiceNotInitialized, Messages.MsgServiceNotInitialized},
            {CommonReturnCode.FeatureNotEnabled, Messages.MsgFeatureNotEnabled },
            {CommonReturnCode.TemporaryNotSupported, Messages.MsgTemporaryUnavailable},
            {CommonReturnCode.InternalError, Messages.MsgInternalError},
            {CommonReturnCode.ExportMissingSettings, Messages.MsgErrorCheckExportFolder}
        };

        static TrayUtil()
        {
            // Starts with dialogs enabled; setting DoNotShowMessage to true later suppresses all
            // three Report methods.
            DoNotShowMessage = false;
        }

        public TrayUtil()
        {
        }

        public static bool DoNotShowMessage { get; set; }

        /// <summary>
        /// Show error window
        /// </summary>
        /// <param name="errorText">Message text</param>
        public static void ReportError(string errorText)
        {
            // When suppressed, the text is dropped, not logged or queued. A new TopMost form is
            // the owner so the dialog appears above other windows, and the call blocks until OK is
            // pressed.
            if (!DoNotShowMessage)
                MessageBox.Show(new Form { TopMost = true }, errorText, Messages.MsgCaptionError, MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
        }

        /// <summary>
        /// Show warning window
        /// </summary>
        /// <param name="warningText">Message text</param>
        public static void ReportWarning(string warningText)
        {
            if (!DoNotShowMessage)
                MessageBox.Show(new Form { TopMost = true }, warningText, Messages.MsgCaptionWarning, MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
        }
        /// <summary>
        /// Show information window
        /// </summary>
        /// <param name="infoText">Message text</param>
        public static void ReportInfo(string infoText)
        {
            if (!DoNotShowMessage)
                MessageBox.Show(new Form { TopMost = true }, infoText, Messages.MsgCaptionInformation, MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
        }

        /// <summary>
        /// Focus on textbox and select all content in it
        /// </summary>
        /// <param name="tb">TextBox where we have to do focus</param>
        public static void SelectTextBox(TextBox tb)
        {
            tb.Focus();
            // Selects from index 0 for the full text length, which is all the text; an empty box
            // gets an empty selection.
            tb.Select(0, tb.Text.Length);
        }
    }
}
