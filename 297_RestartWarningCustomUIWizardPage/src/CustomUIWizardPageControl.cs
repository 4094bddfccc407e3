/*
 * Shows a page with a fixed two-item drop-down and moves one yes/no value between the installer
 * engine and the user. SetParameters turns the incoming RESTARTEVENTSERVER value into a selection,
 * and CollectParameters turns the selection back into "yes" or "no", so both rely on the yes item
 * sitting at index 0. When the culture changes, the handler reloads the localized item texts and
 * keeps the chosen index.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using VideoOS.Installer.UI.Framework;
using VideoOS.Installer.Common;

namespace RestartWarningCustomUIWizardPage
{
    /// <summary>
    /// Controller for restart warning wizard page
    /// </summary>
    public class CustomUIWizardPageControl : WizardPageBase
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox comboBoxComboParameter;

        public CustomUIWizardPageControl(string pageName)
        {
            InitializeComponent();
            // Hooks the shared culture event so the drop-down texts are rebuilt in the new
            // language after the page has been created.
            CultureManager.Instance.CultureChanged += new CultureChangedEventHandler(Instance_CultureChanged);

            // Set name of the page
            PageName = pageName;
        }

        /// <summary>
        /// Clearing and re-adding the items leaves the combo box with no selection, so the
        /// current selection is kept and restored once the items have been added again.
        /// </summary>
        void Instance_CultureChanged(object sender, CultureChangedEventArgs e)
        {
            RestartWarningCustomUIWizardPage.Properties.Resources.Culture = e.Culture;
            int selectedIndex = comboBoxComboParameter.SelectedIndex;

            comboBoxComboParameter.Items.Clear();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomUIWizardPageControl));
            resources.ApplyResources(comboBoxComboParameter, "comboBoxComboParameter");
            // Items must be added in this order, yes then no, because SetParameters and
            // CollectParameters treat index 0 as yes and any other index as no.
            comboBoxComboParameter.Items.Add(resources.GetString("comboBoxComboParameter.Items"));
            comboBoxComboParameter.Items.Add(resources.GetString("comboBoxComboParameter.Items1"));
            // If nothing was selected before, -1 is restored and the combo box again shows no
            // selection.
            comboBoxComboParameter.SelectedIndex = selectedIndex;
        }

        /// <summary>
        /// Only defers to the base page; the drop-down texts are reloaded by the culture event
        /// handler, not here.
        /// </summary>
        public override void ReloadResources(CultureInfo culture)
        {
            base.ReloadResources(culture);
        }

        /// <summary>
        /// Sets parameters to show from general engine.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        public override void SetParameters(Dictionary<string, string> parameters)
        {
            // When the key is absent, the current selection is left as it was.
            if (parameters.ContainsKey(CustomUIParametersKeys.RestartEventServerParameter))
            {
                // The check ignores case, so "Yes" or "YES" select index 0, while any other text,
                // such as "true" or "1", selects index 1.
                if (parameters[CustomUIParametersKeys.RestartEventServerParameter].ToLower().Equals("yes"))
                {
                    //yes is first
                    comboBoxComboParameter.SelectedIndex = 0;
                }
                else
                {
                    comboBoxComboParameter.SelectedIndex = 1;
                }
            }
        }

        /// <summary>
        /// Gets the parameters from page to put into general engine.
        /// </summary>
        /// <returns></returns>
        public override Dictionary<string, string> CollectParameters()
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();

            // Builds a fresh dictionary holding just this one key; with no selection (index -1)
            // the value written is "no".
            if (comboBoxComboParameter.SelectedIndex == 0)
                dictionary[CustomUIParametersKeys.RestartEventServerParameter] = "yes";
            else
                dictionary[CustomUIParametersKeys.RestartEventServerParameter] = "no";

            return dictionary;
        }

        private void WizardPage_PageActivated(object sender, PageEventArgs e)
        {
            
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the labels and a DropDownList combo box, so the user can only pick one of the
        /// two resource-supplied items, and takes the texts and layout from the resource file.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomUIWizardPageControl));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.comboBoxComboParameter = new System.Windows.Forms.ComboBox();
            this.WizardPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // WizardPage
            // 
            this.WizardPage.AutoScaleDimensions = new System.Drawing.SizeF(0F, 0F);
            this.WizardPage.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.WizardPage.BackColor = System.Drawing.Color.Transparent;
            this.WizardPage.Controls.Add(this.comboBoxComboParameter);
            this.WizardPage.Controls.Add(this.label1);
            this.WizardPage.Controls.Add(this.label2);
            this.WizardPage.Controls.Add(this.label4);
            resources.ApplyResources(this.WizardPage, "WizardPage");
            this.WizardPage.FinishPage = false;
            this.WizardPage.FlowId = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.WizardPage.Name = "WizardPage";
            this.WizardPage.PageActivated += new PageEventHandler(this.WizardPage_PageActivated);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            this.label4.Tag = "RestartEventServerParameterMain";
            // 
            // comboBoxComboParameter
            // 
            this.comboBoxComboParameter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxComboParameter, "comboBoxComboParameter");
            this.comboBoxComboParameter.FormattingEnabled = true;
            this.comboBoxComboParameter.Items.AddRange(new object[] {
            resources.GetString("comboBoxComboParameter.Items"),
            resources.GetString("comboBoxComboParameter.Items1")});
            this.comboBoxComboParameter.Name = "comboBoxComboParameter";
            this.comboBoxComboParameter.Tag = "";
            // 
            // CustomUIWizardPageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "RestartWarningCustomUIWizardPageControl";
            this.WizardPage.ResumeLayout(false);
            this.WizardPage.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
