namespace VideoOS.Administration.AddIn.RecorderFailoverAddIn
{
    partial class UserControlFailoverMulticast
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
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlFailoverMulticast));
            this.sourceAddressLabel = new System.Windows.Forms.Label();
            this.groupAddress = new System.Windows.Forms.GroupBox();
            this.ipv6Label = new System.Windows.Forms.Label();
            this.ipv4Label = new System.Windows.Forms.Label();
            this.recorderAddressTextBox = new System.Windows.Forms.TextBox();
            this.groupAddress.SuspendLayout();
            this.SuspendLayout();
            // 
            // sourceAddressLabel
            // 
            resources.ApplyResources(this.sourceAddressLabel, "sourceAddressLabel");
            this.sourceAddressLabel.Name = "sourceAddressLabel";
            // 
            // groupAddress
            // 
            this.groupAddress.Controls.Add(this.ipv6Label);
            this.groupAddress.Controls.Add(this.ipv4Label);
            this.groupAddress.Controls.Add(this.recorderAddressTextBox);
            this.groupAddress.Controls.Add(this.sourceAddressLabel);
            resources.ApplyResources(this.groupAddress, "groupAddress");
            this.groupAddress.Name = "groupAddress";
            this.groupAddress.TabStop = false;
            // 
            // ipv6Label
            // 
            resources.ApplyResources(this.ipv6Label, "ipv6Label");
            this.ipv6Label.Name = "ipv6Label";
            // 
            // ipv4Label
            // 
            resources.ApplyResources(this.ipv4Label, "ipv4Label");
            this.ipv4Label.Name = "ipv4Label";
            // 
            // recorderAddressTextBox
            // 
            resources.ApplyResources(this.recorderAddressTextBox, "recorderAddressTextBox");
            this.recorderAddressTextBox.Name = "recorderAddressTextBox";
            this.recorderAddressTextBox.TextChanged += new System.EventHandler(this.Control_TextChanged);
            // 
            // UserControlFailoverMulticast
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupAddress);
            this.Name = "UserControlFailoverMulticast";
            this.groupAddress.ResumeLayout(false);
            this.groupAddress.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label sourceAddressLabel;
        private System.Windows.Forms.GroupBox groupAddress;
        private System.Windows.Forms.Label ipv6Label;
        private System.Windows.Forms.Label ipv4Label;
        private System.Windows.Forms.TextBox recorderAddressTextBox;
    }
}
