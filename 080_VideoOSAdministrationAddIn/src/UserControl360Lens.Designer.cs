using VideoOS.Common;

namespace VideoOS.Administration.AddIn
{
    partial class UserControl360Lens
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControl360Lens));
            this.button1 = new Infragistics.Win.Misc.UltraButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.lblMethod = new System.Windows.Forms.Label();
            this.cboRplNumber = new System.Windows.Forms.ComboBox();
            this.lblRPLNumber = new System.Windows.Forms.Label();
            this.lblPosition = new System.Windows.Forms.Label();
            this.chkEnablePanomorphSupport = new System.Windows.Forms.CheckBox();
            this.cboPosition = new System.Windows.Forms.ComboBox();
            this.cboDewarpMethod = new System.Windows.Forms.ComboBox();
            this.lblGenericFOVAngle = new System.Windows.Forms.Label();
            this.nudGenericFOV = new System.Windows.Forms.NumericUpDown();
            this.groupBox1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudGenericFOV)).BeginInit();
            this.SuspendLayout();
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.SystemColors.Control;
            this.groupBox1.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.BackColor = System.Drawing.SystemColors.Control;
            this.tableLayoutPanel1.Controls.Add(this.lblMethod, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.cboRplNumber, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.lblRPLNumber, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.lblPosition, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.chkEnablePanomorphSupport, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.cboPosition, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.cboDewarpMethod, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblGenericFOVAngle, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.nudGenericFOV, 2, 4);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // lblMethod
            // 
            resources.ApplyResources(this.lblMethod, "lblMethod");
            this.lblMethod.Name = "lblMethod";
            // 
            // cboRplNumber
            // 
            this.cboRplNumber.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboRplNumber.DropDownWidth = 219;
            this.cboRplNumber.FormattingEnabled = true;
            resources.ApplyResources(this.cboRplNumber, "cboRplNumber");
            this.cboRplNumber.Name = "cboRplNumber";
            this.cboRplNumber.SelectedIndexChanged += new System.EventHandler(this.cbo_SelectedIndexChanged);
            // 
            // lblRPLNumber
            // 
            resources.ApplyResources(this.lblRPLNumber, "lblRPLNumber");
            this.lblRPLNumber.Name = "lblRPLNumber";
            // 
            // lblPosition
            // 
            resources.ApplyResources(this.lblPosition, "lblPosition");
            this.lblPosition.Name = "lblPosition";
            // 
            // chkEnablePanomorphSupport
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.chkEnablePanomorphSupport, 2);
            resources.ApplyResources(this.chkEnablePanomorphSupport, "chkEnablePanomorphSupport");
            this.chkEnablePanomorphSupport.Name = "chkEnablePanomorphSupport";
            this.chkEnablePanomorphSupport.UseVisualStyleBackColor = true;
            this.chkEnablePanomorphSupport.CheckedChanged += new System.EventHandler(this.chkEnablePanomorphSupport_CheckedChanged);
            // 
            // cboPosition
            // 
            this.cboPosition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboPosition.FormattingEnabled = true;
            resources.ApplyResources(this.cboPosition, "cboPosition");
            this.cboPosition.Name = "cboPosition";
            this.cboPosition.SelectedIndexChanged += new System.EventHandler(this.cbo_SelectedIndexChanged);
            // 
            // cboDewarpMethod
            // 
            this.cboDewarpMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDewarpMethod.FormattingEnabled = true;
            resources.ApplyResources(this.cboDewarpMethod, "cboDewarpMethod");
            this.cboDewarpMethod.Name = "cboDewarpMethod";
            this.cboDewarpMethod.SelectedIndexChanged += new System.EventHandler(this.cboDewarpMethod_SelectedIndexChanged);
            // 
            // lblGenericFOVAngle
            // 
            resources.ApplyResources(this.lblGenericFOVAngle, "lblGenericFOVAngle");
            this.lblGenericFOVAngle.Name = "lblGenericFOVAngle";
            // 
            // nudGenericFOV
            // 
            resources.ApplyResources(this.nudGenericFOV, "nudGenericFOV");
            this.nudGenericFOV.Maximum = new decimal(new int[] {
            360,
            0,
            0,
            0});
            this.nudGenericFOV.Minimum = new decimal(new int[] {
            80,
            0,
            0,
            0});
            this.nudGenericFOV.Name = "nudGenericFOV";
            this.nudGenericFOV.Value = new decimal(new int[] {
            80,
            0,
            0,
            0});
            this.nudGenericFOV.ValueChanged += new System.EventHandler(this.nudGenericFOV_ValueChanged);
            // 
            // UserControl360Lens
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.groupBox1);
            this.Name = "UserControl360Lens";
            this.groupBox1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudGenericFOV)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private Infragistics.Win.Misc.UltraButton button1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label lblPosition;
        private System.Windows.Forms.Label lblRPLNumber;
        private System.Windows.Forms.CheckBox chkEnablePanomorphSupport;
        private System.Windows.Forms.ComboBox cboRplNumber;
        private System.Windows.Forms.ComboBox cboPosition;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label lblMethod;
        private System.Windows.Forms.ComboBox cboDewarpMethod;
        private System.Windows.Forms.NumericUpDown nudGenericFOV;
        private System.Windows.Forms.Label lblGenericFOVAngle;
    }
}
