using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace VideoOS.Administration.AddIn
{
    public partial class UserControlExternalRecorder
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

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
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UserControlExternalRecorder));
            gridLayoutPanel = new TableLayoutPanel();
            labelPasswordValidation = new Label();
            labelUserNameValidation = new Label();
            labelCheckRegistrationResult = new Label();
            txtRecorderAddress = new TextBox();
            labelRecorderAddress = new Label();
            labelUserName = new Label();
            labelPassword = new Label();
            txtRecorderUserName = new TextBox();
            txtRecorderPassword = new TextBox();
            buttonCheckRegistration = new Button();
            gridLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // gridLayoutPanel
            // 
            resources.ApplyResources(gridLayoutPanel, "gridLayoutPanel");
            gridLayoutPanel.Controls.Add(labelPasswordValidation, 2, 4);
            gridLayoutPanel.Controls.Add(labelUserNameValidation, 2, 1);
            gridLayoutPanel.Controls.Add(labelCheckRegistrationResult, 2, 8);
            gridLayoutPanel.Controls.Add(txtRecorderAddress, 2, 6);
            gridLayoutPanel.Controls.Add(labelRecorderAddress, 0, 6);
            gridLayoutPanel.Controls.Add(labelUserName, 0, 0);
            gridLayoutPanel.Controls.Add(labelPassword, 0, 3);
            gridLayoutPanel.Controls.Add(txtRecorderUserName, 2, 0);
            gridLayoutPanel.Controls.Add(txtRecorderPassword, 2, 3);
            gridLayoutPanel.Controls.Add(buttonCheckRegistration, 0, 8);
            gridLayoutPanel.Name = "gridLayoutPanel";
            // 
            // labelPasswordValidation
            // 
            resources.ApplyResources(labelPasswordValidation, "labelPasswordValidation");
            labelPasswordValidation.ForeColor = System.Drawing.Color.Red;
            labelPasswordValidation.Name = "labelPasswordValidation";
            // 
            // labelUserNameValidation
            // 
            resources.ApplyResources(labelUserNameValidation, "labelUserNameValidation");
            labelUserNameValidation.ForeColor = System.Drawing.Color.Red;
            labelUserNameValidation.Name = "labelUserNameValidation";
            // 
            // labelCheckRegistrationResult
            // 
            resources.ApplyResources(labelCheckRegistrationResult, "labelCheckRegistrationResult");
            labelCheckRegistrationResult.Name = "labelCheckRegistrationResult";
            gridLayoutPanel.SetRowSpan(labelCheckRegistrationResult, 2);
            // 
            // txtRecorderAddress
            // 
            resources.ApplyResources(txtRecorderAddress, "txtRecorderAddress");
            txtRecorderAddress.Name = "txtRecorderAddress";
            txtRecorderAddress.TextChanged += txtRecorderAddress_TextChanged;
            // 
            // labelRecorderAddress
            // 
            resources.ApplyResources(labelRecorderAddress, "labelRecorderAddress");
            gridLayoutPanel.SetColumnSpan(labelRecorderAddress, 2);
            labelRecorderAddress.Name = "labelRecorderAddress";
            // 
            // labelUserName
            // 
            resources.ApplyResources(labelUserName, "labelUserName");
            gridLayoutPanel.SetColumnSpan(labelUserName, 2);
            labelUserName.Name = "labelUserName";
            // 
            // labelPassword
            // 
            resources.ApplyResources(labelPassword, "labelPassword");
            gridLayoutPanel.SetColumnSpan(labelPassword, 2);
            labelPassword.Name = "labelPassword";
            // 
            // txtRecorderUserName
            // 
            resources.ApplyResources(txtRecorderUserName, "txtRecorderUserName");
            txtRecorderUserName.Name = "txtRecorderUserName";
            txtRecorderUserName.TextChanged += txtRecorderUserName_TextChanged;
            // 
            // txtRecorderPassword
            // 
            resources.ApplyResources(txtRecorderPassword, "txtRecorderPassword");
            txtRecorderPassword.Name = "txtRecorderPassword";
            txtRecorderPassword.ShortcutsEnabled = false;
            txtRecorderPassword.UseSystemPasswordChar = true;
            txtRecorderPassword.TextChanged += txtRecorderPassword_TextChanged;
            // 
            // buttonCheckRegistration
            // 
            resources.ApplyResources(buttonCheckRegistration, "buttonCheckRegistration");
            buttonCheckRegistration.Name = "buttonCheckRegistration";
            buttonCheckRegistration.UseVisualStyleBackColor = true;
            buttonCheckRegistration.Click += buttonCheckRegistration_Click;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            Controls.Add(gridLayoutPanel);
            Name = "UserControlExternalRecorder";
            gridLayoutPanel.ResumeLayout(false);
            gridLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private TableLayoutPanel gridLayoutPanel;

        private TextBox txtRecorderAddress;
        private Label labelRecorderAddress;
        private Label labelUserName;
        private Label labelPassword;
        private TextBox txtRecorderUserName;
        private TextBox txtRecorderPassword;
        private Button buttonCheckRegistration;
        private Label labelCheckRegistrationResult;
        private Label labelPasswordValidation;
        private Label labelUserNameValidation;
    }
}
