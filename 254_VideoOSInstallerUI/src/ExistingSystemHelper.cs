/*
 * Decides whether installation may go on when another system is already present. It asks
 * InstallerManager.Instance.DetectSystems for the matching detection rule, the existing
 * product-and-version name and the detected version. It then acts on the rule's Notification:
 * Error throws an exception carrying a formatted resource message. Warning picks a message by the
 * rule's Text type and shows a Yes/No warning box whose answer becomes the result. Rules marked
 * CheckOnlyTrial are ignored unless allowTrialCheck is true, and that flag also selects the trial
 * wording of the warnings.
 */
using System;
using System.Linq;
using VideoOS.Installer.Logging;
using VideoOS.Installer.Manager;
using VideoOS.Installer.Common;
using VideoOS.Installer.Configuration;
using System.Windows.Forms;
using System.Diagnostics;
using VideoOS.Installer.UI.FormsSupport;
using System.Windows;

namespace VideoOS.Installer.UI
{
    /// <summary>
    /// Checks for existing systems before the installation continues
    /// </summary>
    public static class ExistingSystemHelper
    {
        #region ExistingSystemHelper
        /// <summary>
        /// Check existing systems, return false if user will cancel install
        /// </summary>
        public static bool CheckExistingSystems(bool allowTrialCheck)
        {
            String existingProducAndVersiontName = string.Empty;
            String selectedProductVersion = string.Empty;
            InstallerPrerequisitesTypeSystemDetections existingPrerequisite = InstallerManager.Instance.DetectSystems(out existingProducAndVersiontName, out selectedProductVersion);
            // A rule meant only for trial checks is skipped when the caller did not ask for them,
            // and installation continues.
            if (!allowTrialCheck && existingPrerequisite != null && existingPrerequisite.CheckOnlyTrial)
            {
                LogManager.Write("CheckExistingSystems(): Skipped because only for trial version.", TraceEventType.Warning);
                return true;
            }

            // With no detected name or no rule the method returns true; a Notification that is
            // neither Error nor Warning also falls through to true.
            if (!String.IsNullOrEmpty(existingProducAndVersiontName) && existingPrerequisite != null)
            {
                // Error does not prompt: the exception propagates, and stopping the install is
                // left to whoever catches it.
                if (existingPrerequisite.Notification == NotificationType.Error)
                {
                    // text for "Product already installed. Uninstall before continue the install process"
                    throw new System.Exception(
                        String.Format(Properties.Resources.ErrorMessage_ExistingSystemsExistText,
                            VersionFormat.GetNeutralProductName(), existingProducAndVersiontName));
                }
                else if (existingPrerequisite.Notification == NotificationType.Warning)
                {
                    string msg = string.Empty;
                    // Normal text is shown even when the existing name equals the neutral product
                    // name, and here the existing name is the first format argument.
                    if (existingPrerequisite.Text == TextType.Normal) // text for "Another product will be uninstalled. Would you like to continue?"
                    {
                        msg = String.Format(Properties.Resources.WarningMessage_ExistingSystemsMoveConfigText, existingProducAndVersiontName, VersionFormat.GetNeutralProductName());
                    }
                    else if (existingPrerequisite.Text == TextType.Special) // special text if the version of the existing system is one of the dependent versions
                    {
                        // When the existing name equals the neutral product name, ignoring case,
                        // no message is built, so msg stays empty and the method returns true
                        // without asking.
                        if (string.Compare(existingProducAndVersiontName, VersionFormat.GetNeutralProductName(), StringComparison.InvariantCultureIgnoreCase) != 0)
                        {
                            bool specialMessage = false;
                            if (String.IsNullOrEmpty(selectedProductVersion))
                            {
                                LogManager.Write("Version of the existing system could not be detected. Show original message.", TraceEventType.Warning);
                            }
                            else
                            {
                                // DependentVersion is a semicolon-separated list matched exactly
                                // and case-sensitively; with "1.0;2.0" a detected "2.0" picks the
                                // dependent text, but "2.0.1" does not.
                                string[] outdatedProducts = existingPrerequisite.DependentVersion.Split(';');
                                if (outdatedProducts.Contains(selectedProductVersion))
                                {
                                    specialMessage = true;
                                    msg = String.Format(
                                        allowTrialCheck
                                            ? Properties.Resources
                                                .WarningMessage_ExistingSystemsUninstallOldVersionDependentTrialText
                                            : Properties.Resources
                                                .WarningMessage_ExistingSystemsUninstallOldVersionDependentText, existingProducAndVersiontName,
                                        VersionFormat.GetNeutralProductName());
                                }
                                else
                                {
                                    LogManager.Write(string.Format("Version of the existing system ('{0}') is not included in the list products with special message. Show original message.", selectedProductVersion), TraceEventType.Warning);
                                }
                            }
                            // The generic uninstall-old text is the fallback when the version is
                            // unknown or not in the list.
                            if (!specialMessage)
                            {
                                msg = String.Format(allowTrialCheck ? Properties.Resources.WarningMessage_ExistingSystemsUninstallOldTrialext : Properties.Resources.WarningMessage_ExistingSystemsUninstallOldText, existingProducAndVersiontName, VersionFormat.GetNeutralProductName());
                            }
                        }
                    }
                    else
                    {
                        // Any other Text value acts like Special without the version lookup, using
                        // the generic uninstall-old text.
                        if (string.Compare(existingProducAndVersiontName, VersionFormat.GetNeutralProductName(), StringComparison.InvariantCultureIgnoreCase) != 0)
                        {
                            msg = String.Format(allowTrialCheck ? Properties.Resources.WarningMessage_ExistingSystemsUninstallOldTrialext : Properties.Resources.WarningMessage_ExistingSystemsUninstallOldText, existingProducAndVersiontName, VersionFormat.GetNeutralProductName());
                        }
                    }
                    if (!string.IsNullOrEmpty(msg))
                    {
                        LogManager.Write(msg, TraceEventType.Warning);
                        // The message is logged before it is shown; only a Yes answer returns
                        // true, and any other answer returns false so the caller cancels the
                        // install.
                        return MessageHelper.ShowInstallerMessageBox(Properties.Resources.ErrorMessage_ExistingSystemsExistCaption, msg, InstallerMessageBoxIcon.Warning, InstallerMessageBoxButtons.YesNo) == DialogResult.Yes;
                    }
                }
            }
            return true;
        }
        #endregion
    }
}
