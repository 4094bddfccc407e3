using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LPRPluginCustomUIWizardPage
{
    partial class LPRPluginCustomUIWizardPageControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LPRPluginCustomUIWizardPageControl));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.comboBoxComboParameter = new System.Windows.Forms.ComboBox();
            this.WizardPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // WizardPage
            // 
            resources.ApplyResources(this.WizardPage, "WizardPage");
            this.WizardPage.AutoScaleDimensions = new System.Drawing.SizeF(0F, 0F);
            this.WizardPage.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.WizardPage.BackColor = System.Drawing.Color.Transparent;
            this.WizardPage.Controls.Add(this.comboBoxComboParameter);
            this.WizardPage.Controls.Add(this.label1);
            this.WizardPage.Controls.Add(this.label2);
            this.WizardPage.Controls.Add(this.label4);
            this.WizardPage.FinishPage = false;
            this.WizardPage.Name = "WizardPage";
            
            this.WizardPage.PageActivated += new VideoOS.Installer.UI.Framework.PageEventHandler(this.WizardPage_PageActivated);
            this.WizardPage.FlowId = new System.Guid("00000000-0000-0000-0000-000000000000");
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
            this.label4.Tag = "RestartEventServerParameterMain";
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // comboBoxComboParameter
            // 
            this.comboBoxComboParameter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxComboParameter.FormattingEnabled = true;
            this.comboBoxComboParameter.Items.AddRange(new object[] {
            resources.GetString("comboBoxComboParameter.Items"),
            resources.GetString("comboBoxComboParameter.Items1")});
            resources.ApplyResources(this.comboBoxComboParameter, "comboBoxComboParameter");
            this.comboBoxComboParameter.Name = "comboBoxComboParameter";
            this.comboBoxComboParameter.Tag = "";
            // 
            // LPRPluginCustomUIWizardPageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "LPRPluginCustomUIWizardPageControl";
            this.WizardPage.ResumeLayout(false);
            this.WizardPage.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
        private Label label1;
        private Label label2;
        private Label label4;
        private ComboBox comboBoxComboParameter;

    }
}
