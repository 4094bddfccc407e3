/*
 * Shows the installer's closing error page and fills it from ErrorInfo each time the page is
 * activated: headline, sub-heading with clickable links, and an optional embedded error control.
 * Depending on ErrorInfo, it either keeps the wizard's navigation panel with Back and Close, or
 * hides it and shows its own Done button plus an optional action button. Done may open an
 * uninstall feedback address before handing control back to the flow manager.
 */
using System;
using System.Windows.Forms;
using VideoOS.Installer.UI.ErrorHandling;
using System.Globalization;
using VideoOS.Installer.UI.Framework;
using VideoOS.Installer.UI;
using VideoOS.Installer.Common.Utilities;
using VideoOS.Installer.Interfaces.Content;
using System.Diagnostics;
using VideoOS.Installer.Manager;
using VideoOS.Installer.Common;

namespace VideoOS.Installer.UI
{
    public partial class WizardPageErrorMessage : WizardPageBase
    {
        public WizardPageErrorMessage()
        {
            InitializeComponent();
            // Turning mnemonics off makes ampersands in error text show literally instead of
            // marking access keys.
            labelHeadline.UseMnemonic = false;
            labelSubHeading.UseMnemonic = false;
            LoadResources();
        }

        private void LoadResources()
        {
            buttonDone.Text = Properties.Resources.Finish_ButtonClose;
        }

        private void buttonDone_Click(object sender, EventArgs e)
        {
            // The feedback address opens only when no error action is set, the context is
            // "uninstall", a "Why Uninstalling" parameter exists and USER_ACTION is not
            // "cancelled"; the address gets "?epslanguage=" and the LANGUAGE parameter appended.
            if (ErrorInfo.Action == null)
            {
                InstallerManager.Instance.SetupWhyUninstallParams();
                var GlobalDataDict = GlobalData.ToDict();
                if (GlobalDataDict["Installation Context"] == "uninstall")
                {
                    if (InstallerManager.Instance.Parameters.ContainsKey("Why Uninstalling"))
                    {
                        if (!GlobalDataDict.ContainsKey("USER_ACTION") || GlobalDataDict["USER_ACTION"] != "cancelled")
                        {
                            //Open this url after finishing the Failed or Successful Uninstall.
                            Process.Start(string.Format("{0}?epslanguage={1}", InstallerManager.Instance.Parameters["Why Uninstalling"], InstallerManager.Instance.Parameters["LANGUAGE"]));
                        }
                    }
                }
            }
            // The flow advances whether or not the feedback address was opened.
            FlowManager.TriggerEvent(null);
        }

        private void SetErrorMessageUserControl(UserControl errorMessageControl)
        {
            if (errorMessageControl == null)
            {
                throw new ArgumentNullException("errorMessageControl");
            }

            SuspendLayout();
            // Clearing first means the panel holds just the one control added below.
            errorMessagePanel.Controls.Clear();
            errorMessagePanel.Visible = true;
            errorMessagePanel.Controls.Add(errorMessageControl);
            errorMessageControl.Dock = DockStyle.Fill;
            errorMessageControl.Parent = errorMessagePanel;
            ResumeLayout();
        }

        private void ClearErrorMessageUserControl()
        {
            SuspendLayout();
            errorMessagePanel.Controls.Clear();
            errorMessagePanel.Visible = false;
            ResumeLayout();
        }

        private void FillTextParameters()
        {
            labelHeadline.Text = ErrorInfo.HeadLine;
            labelSubHeading.Text = ErrorInfo.SubLine;
            // The font adaptation runs after the headline text is set, so it works on the final
            // text.
            new LabelTextAdaptor(labelHeadline).AdaptingFontSize();

            if (ErrorInfo.SubLineLinkText != null)
            {
                // Link text replaces SubLine; each ContentLink becomes a LinkLabel range carrying
                // the link object as LinkData, which OnSubHeadingLinkClicked reads back.
                labelSubHeading.Text = ErrorInfo.SubLineLinkText.Text;
                labelSubHeading.Links.Clear();
                foreach (var link in ErrorInfo.SubLineLinkText.ContentLinks)
                    labelSubHeading.Links.Add(new LinkLabel.Link(link.StartIndex, link.Length, link));

                // Removing before adding keeps a single handler even when the page is activated
                // repeatedly.
                labelSubHeading.LinkClicked -= OnSubHeadingLinkClicked;
                labelSubHeading.LinkClicked += OnSubHeadingLinkClicked;
            }

            // A General error with null ErrorText falls to the else branch and hides the panel.
            if (ErrorInfo.Type == ErrorType.General && ErrorInfo.ErrorText != null)
            {
                UserControlGeneralError generalError = new UserControlGeneralError();
                generalError.SetErrorText(ErrorInfo.ErrorText);
                SetErrorMessageUserControl(generalError);
            }
            else if (ErrorInfo.Type == ErrorType.MissingPrerequisites)
            {
                UserControlMissingPrerqError missingPrereq = new UserControlMissingPrerqError();
                missingPrereq.SetMissingPrerequisites(ErrorInfo.PrerequisitesList);
                SetErrorMessageUserControl(missingPrereq);
            }
            else
            {
                ClearErrorMessageUserControl();
            }

            // Here the page's own buttons are hidden, the wizard's Back button takes Next's
            // position and Cancel reads as Close; the return skips the button logic below.
            if (ErrorInfo.EnablePreviousButton)
            {
                buttonAction.Hide();
                buttonDone.Hide();
                Wizard.NavigationPanel.Show();
                //Show both Back/Close buttons if 'EnablePreviousButton' is true.
                Wizard.NextButton.Hide();
                Wizard.CancelButton.Text = Properties.Resources.Finish_ButtonClose;
                Wizard.BackButton.Location = Wizard.NextButton.Location;
                Wizard.ShowPreviousButton();
                return;
            }

            // The action button appears only with non-empty ActionText and then takes focus;
            // otherwise Done is focused.
            if (ErrorInfo.Action != null && !string.IsNullOrEmpty(ErrorInfo.Action.ActionText))
            {
                Wizard.NavigationPanel.Hide();
                buttonAction.Show();
                buttonDone.Show();
                buttonAction.Text = ErrorInfo.Action.ActionText;
                buttonAction.Focus();
            }
            else
            {
                Wizard.NavigationPanel.Hide();
                buttonAction.Hide();
                buttonDone.Show();
                buttonDone.Focus();
            }
        }

        private void OnSubHeadingLinkClicked(object s, LinkLabelLinkClickedEventArgs e)
        {
            // Links without ContentLink data are ignored; one link can both open its URI and run
            // its ClickAction.
            var link = e.Link.LinkData as ContentLink;
            if (link != null)
            {
                if (link.Uri != null)
                {
                    Process.Start(link.Uri.AbsoluteUri);
                }

                link.ClickAction?.Invoke();
            }
        }

        private void WizardPage_CloseFromBack(object sender, PageEventArgs e)
        {
            // Leaving by Back restores the navigation panel that FillTextParameters may have
            // hidden.
            Wizard.NavigationPanel.Show();
        }

        private void buttonAction_Click(object sender, EventArgs e)
        {
            ErrorInfo.Action?.ExecuteAction();
        }

        public override void ReloadResources(CultureInfo culture)
        {
            base.ReloadResources(culture);
        }

        private void WizardPage_PageActivated(object sender, PageEventArgs e)
        {
            // Content is rebuilt on every activation, so changes to ErrorInfo since the last visit
            // appear.
            FillTextParameters();
        }
    }
}
