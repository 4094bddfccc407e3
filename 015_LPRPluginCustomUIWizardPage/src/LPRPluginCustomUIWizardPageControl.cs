/*
 * A wizard page with one drop-down holding a yes/no choice about restarting the event server,
 * which is exchanged with the installer through the RESTARTEVENTSERVER parameter. SetParameters
 * maps an incoming value to item 0 (yes) or item 1 (no), and CollectParameters maps the selection
 * back. A culture change reloads the localized item texts but keeps the selected index.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using VideoOS.Installer.UI.Framework;

namespace LPRPluginCustomUIWizardPage
{
    public partial class LPRPluginCustomUIWizardPageControl : WizardPageBase
    {
        public LPRPluginCustomUIWizardPageControl()
        {
            InitializeComponent();
            // Subscribes to the shared culture manager so the drop-down texts are localized again
            // whenever the installer language changes.
            VideoOS.Installer.Common.CultureManager.Instance.CultureChanged += Instance_CultureChanged;
            // Must match the name that the provider and the setup actions compare against.
            PageName = "LPRPluginCustomUIPage";
        }

        private void Instance_CultureChanged(object sender, VideoOS.Installer.Common.CultureChangedEventArgs e)
        {
            // Clearing the items resets SelectedIndex to -1, so the current selection is kept
            // and restored once the localized items have been added again.
            Properties.Resources.Culture = e.Culture;
            int selectedIndex = comboBoxComboParameter.SelectedIndex;

            //Localization
            comboBoxComboParameter.Items.Clear();
            // Reads the same resource names that InitializeComponent uses, in the same order, so
            // index 0 still means yes after relocalizing.
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(LPRPluginCustomUIWizardPageControl));
            resources.ApplyResources(comboBoxComboParameter, "comboBoxComboParameter");
            comboBoxComboParameter.Items.Add(resources.GetString("comboBoxComboParameter.Items"));
            comboBoxComboParameter.Items.Add(resources.GetString("comboBoxComboParameter.Items1"));
            // If nothing was selected, -1 is restored and the box stays empty.
            comboBoxComboParameter.SelectedIndex = selectedIndex;
        }
        public override void ReloadResources(CultureInfo culture)
        {
            base.ReloadResources(culture);
        }

        public override void SetParameters(Dictionary<string, string> parameters)
        {
            if (parameters.ContainsKey(LPRPluginCustomUIParametersKeys.RestartEventServerParameter))
            {
                // ToLower makes the check case-insensitive: "Yes" or "YES" selects item 0, and any
                // other value, such as "no" or "", selects item 1. A missing key leaves the
                // current selection unchanged.
                if (parameters[LPRPluginCustomUIParametersKeys.RestartEventServerParameter].ToLower().Equals("yes"))
                {
                    comboBoxComboParameter.SelectedIndex = 0;
                }
                else
                {
                    comboBoxComboParameter.SelectedIndex = 1;
                }
            }
        }

        public override Dictionary<string, string> CollectParameters()
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            // Every selection other than the first, including -1 when nothing is chosen, is
            // reported as "no", so the result always holds exactly this one key.
            if (comboBoxComboParameter.SelectedIndex == 0)
            {
                parameters[LPRPluginCustomUIParametersKeys.RestartEventServerParameter] = "yes";
            }
            else
            {
                parameters[LPRPluginCustomUIParametersKeys.RestartEventServerParameter] = "no";
            }
            return parameters;
        }

        private void WizardPage_PageActivated(object sender, PageEventArgs e)
        {
        }
    }
}
