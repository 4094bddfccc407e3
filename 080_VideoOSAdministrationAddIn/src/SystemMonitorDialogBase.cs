using System;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Administration.Client;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Utilities.Validation;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// --- Class: SystemMonitorDialogBase  ---
    /// ---------------------------------------------------------------
    /// 
    /// Custom implementation of Dialog
    /// </summary>
    public class SystemMonitorDialogBase : FrameworkUserControl
    {
        /// <summary>
        /// Shows a specific window
        /// </summary>
        /// <param name="window">The window</param>
        protected void ShowWindow(System.Windows.Window window)
        {
            window.NullCheck("");

            var helper = new System.Windows.Interop.WindowInteropHelper(window);
            // Setting the WPF window's owner to this control's handle keeps the modal dialog above
            // the console and tied to it; reading Handle creates the handle if it does not yet
            // exist.
            helper.Owner = Handle;
            window.ShowDialog();
        }

        /// <summary>
        /// Method to handle and display the rule dialog.
        /// </summary>
        protected void ShowRuleDialog()
        {
            var ruleController = new RuleController(this, ImageList);

            // A rule is stored only when the user finishes the dialog; it gets a new Guid each
            // time, so repeated adds make separate rules.
            if (ruleController.AddRule())
            {
                ((IServerConfiguration)App.ServerManager).OfflineConfigurationManager.Rules.Add(Guid.NewGuid(), ruleController.RuleName,
                    ruleController.RuleDescription, ruleController.RuleXml, ruleController.RuleActive);

            }
        }

        /// <summary>
        /// Show error dialog
        /// </summary>
        /// <param name="errorMessage">The error message</param>
        protected void ShowErrorDialog(string errorMessage)
        {
            Utils.ShowMessageAsWarning(SystemMonitorResources.ErrorCaption, errorMessage, this);
        }

        /// <summary>
        /// Show changes saved dialog
        /// </summary>
        protected bool ShowSaveDialog()
        {
            // Returns true only when SaveChangesOk reports success; no message is shown here.
            if (SaveChangesOk()) return true;

            return false;
        }

        /// <summary>
        /// Show after save warning
        /// </summary>
        protected void ShowAfterSaveWarningDialog()
        {
            Utils.ShowMessageAsWarning(SystemMonitorResources.WarningCaption, SystemMonitorResources.Message_InvalidSettings, this);
        }
    }
}
