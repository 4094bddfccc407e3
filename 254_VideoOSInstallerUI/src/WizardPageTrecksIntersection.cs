/*
 * A wizard page that hosts a track-selection user control and turns a clicked track into installer
 * settings. The constructor docks the control into panel1 and wires its click event. A click
 * stores the installation mode in global data, keeps the key for CollectParameters, and advances
 * the wizard. Activating the page hides the wizard's navigation panel, so clicking a track is the
 * way forward.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using VideoOS.Installer.UI.Framework;

namespace VideoOS.Installer.UI
{
    public class WizardPageTrecksIntersection : WizardPageBase
    {
        private UserControlTrecks _trecksUserControl;
        /// <summary>
        /// Stays null until a track is clicked, so CollectParameters returns an empty dictionary
        /// before any choice.
        /// </summary>
        private string _treckKey;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelHeadline;
        private System.Windows.Forms.Panel panel1;

        public WizardPageTrecksIntersection()
        {
            InitializeComponent();

            _trecksUserControl = new UserControlTrecks();
            _trecksUserControl.ButtonClicked += new EventHandlers.TreckChangedEventHandler(this._trecksUserControl_ButtonClicked);
            _trecksUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
            // This must run after InitializeComponent, because panel1 is created there.
            panel1.Controls.Add(_trecksUserControl);
            LoadResources();
        }

        public override void ReloadResources(System.Globalization.CultureInfo culture)
        {
            base.ReloadResources(culture);
            LoadResources();
        }

        private void _trecksUserControl_ButtonClicked(object sender, TreckChangedEventArgs e)
        {
            this._treckKey = e.TreckKey;
            // The key "Custom" is stored as mode "CustomMode", and any other key is stored
            // unchanged; for example, "Custom" gives INSTALLATION_MODE "CustomMode" but TRECK_ID
            // "Custom".
            if (this._treckKey == "Custom")
            {
                Common.GlobalData.SetValue("INSTALLATION_MODE", "CustomMode", "_trecksUserControl_ButtonClicked()");
            }
            else
            {
                Common.GlobalData.SetValue("INSTALLATION_MODE", this._treckKey, "_trecksUserControl_ButtonClicked()");
            }

            // The Next handler is called only when one is assigned; otherwise the click records
            // the choice without moving on.
            if (this.Wizard.OnButtonNext != null)
            {
                this.Wizard.OnButtonNext(Wizard);
            }
        }

        /// <summary>
        /// Collects the parameters.
        /// </summary>
        /// <returns></returns>
        public override Dictionary<string, string> CollectParameters()
        {
            Dictionary<string, string> parameterCollection = new Dictionary<string, string>();
            // add parameters from user controls
            if (_treckKey != null)
            {
                // The raw key is passed here, without the "CustomMode" mapping applied to the
                // global value.
                parameterCollection.Add("TRECK_ID", _treckKey);
            }

            return parameterCollection;
        }
        /// <summary>
        /// Updates strings on the UI, typically after culture changes
        /// </summary>
        private void LoadResources()
        {
            labelHeadline.Text = Properties.Resources.TrecksInterssection_HeadLine;
        }

        private void WizardPage_PageActivated(object sender, PageEventArgs e)
        {

            Wizard.NavigationPanel.Hide();
            // The IsPopulated check means revisiting the page keeps the existing layout instead of
            // drawing it again.
            if(!_trecksUserControl.IsPopulated)
                _trecksUserControl.DrawLayout();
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelHeadline = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.WizardPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // WizardPage
            // 
            this.WizardPage.AutoScaleDimensions = new System.Drawing.SizeF(0F, 0F);
            this.WizardPage.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.WizardPage.BackColor = System.Drawing.Color.Transparent;
            this.WizardPage.Controls.Add(this.panel1);
            this.WizardPage.Controls.Add(this.labelHeadline);
            this.WizardPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.WizardPage.FinishPage = false;
            this.WizardPage.FlowId = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.WizardPage.Location = new System.Drawing.Point(0, 0);
            this.WizardPage.Size = new System.Drawing.Size(634, 492);
            this.WizardPage.TabIndex = 0;
            this.WizardPage.PageActivated += new PageEventHandler(this.WizardPage_PageActivated);
            // 
            // labelHeadline
            // 
            this.labelHeadline.AutoSize = true;
            this.labelHeadline.Font = new System.Drawing.Font("Arial", 16F);
            this.labelHeadline.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelHeadline.Location = new System.Drawing.Point(35, 47);
            this.labelHeadline.Name = "labelHeadline";
            this.labelHeadline.Size = new System.Drawing.Size(279, 25);
            this.labelHeadline.TabIndex = 1;
            this.labelHeadline.Text = "Select the installation option";
            // 
            // panel1
            // 
            this.panel1.Location = new System.Drawing.Point(35, 103);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(540, 324);
            this.panel1.TabIndex = 2;
            // 
            // WizardPageTrecksIntersection
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "WizardPageTrecksIntersection";
            this.PageName = "TreckIntersectionPage";
            this.WizardPage.ResumeLayout(false);
            this.WizardPage.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

    }
}
