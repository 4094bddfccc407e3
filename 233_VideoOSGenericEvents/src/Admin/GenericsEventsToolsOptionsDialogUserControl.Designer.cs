namespace VideoOS.Generic.Events.Admin
{
    partial class GenericsEventsToolsOptionsDialogUserControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GenericsEventsToolsOptionsDialogUserControl));
            this.groupBoxTab = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanelTab = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanelLeft = new System.Windows.Forms.TableLayoutPanel();
            this.labelDataSources = new System.Windows.Forms.Label();
            this.tableLayoutPanelNewDelete = new System.Windows.Forms.TableLayoutPanel();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.buttonNew = new System.Windows.Forms.Button();
            this.listBoxDataSources = new System.Windows.Forms.ListBox();
            this.groupBoxRight = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanelRight = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanelLine2 = new System.Windows.Forms.TableLayoutPanel();
            this.comboBoxFamily = new System.Windows.Forms.ComboBox();
            this.labelPort = new System.Windows.Forms.Label();
            this.textBoxPort = new System.Windows.Forms.TextBox();
            this.comboBoxProtocol = new System.Windows.Forms.ComboBox();
            this.tableLayoutPanelLine1 = new System.Windows.Forms.TableLayoutPanel();
            this.labelName = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.checkBoxEnabled = new System.Windows.Forms.CheckBox();
            this.buttonReset = new System.Windows.Forms.Button();
            this.tableLayoutPanelLine3 = new System.Windows.Forms.TableLayoutPanel();
            this.labelSeparator = new System.Windows.Forms.Label();
            this.textBoxSeparator = new System.Windows.Forms.TextBox();
            this.comboBoxEcho = new System.Windows.Forms.ComboBox();
            this.tableLayoutPanelLine4 = new System.Windows.Forms.TableLayoutPanel();
            this.comboBoxEncoding = new System.Windows.Forms.ComboBox();
            this.checkBoxChooseAll = new System.Windows.Forms.CheckBox();
            this.checkBoxLog = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanelLine5 = new System.Windows.Forms.TableLayoutPanel();
            this.textBoxAllowedAddressesIpv6 = new System.Windows.Forms.TextBox();
            this.textBoxAllowedAddresses = new System.Windows.Forms.TextBox();
            this.labelIpv4 = new System.Windows.Forms.Label();
            this.labelIpv6 = new System.Windows.Forms.Label();
            this.groupBoxTab.SuspendLayout();
            this.tableLayoutPanelTab.SuspendLayout();
            this.tableLayoutPanelLeft.SuspendLayout();
            this.tableLayoutPanelNewDelete.SuspendLayout();
            this.groupBoxRight.SuspendLayout();
            this.tableLayoutPanelRight.SuspendLayout();
            this.tableLayoutPanelLine2.SuspendLayout();
            this.tableLayoutPanelLine1.SuspendLayout();
            this.tableLayoutPanelLine3.SuspendLayout();
            this.tableLayoutPanelLine4.SuspendLayout();
            this.tableLayoutPanelLine5.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxTab
            // 
            this.groupBoxTab.Controls.Add(this.tableLayoutPanelTab);
            resources.ApplyResources(this.groupBoxTab, "groupBoxTab");
            this.groupBoxTab.Name = "groupBoxTab";
            this.groupBoxTab.TabStop = false;
            // 
            // tableLayoutPanelTab
            // 
            resources.ApplyResources(this.tableLayoutPanelTab, "tableLayoutPanelTab");
            this.tableLayoutPanelTab.Controls.Add(this.tableLayoutPanelLeft, 0, 0);
            this.tableLayoutPanelTab.Controls.Add(this.groupBoxRight, 1, 0);
            this.tableLayoutPanelTab.Name = "tableLayoutPanelTab";
            // 
            // tableLayoutPanelLeft
            // 
            resources.ApplyResources(this.tableLayoutPanelLeft, "tableLayoutPanelLeft");
            this.tableLayoutPanelLeft.Controls.Add(this.labelDataSources, 0, 0);
            this.tableLayoutPanelLeft.Controls.Add(this.tableLayoutPanelNewDelete, 0, 2);
            this.tableLayoutPanelLeft.Controls.Add(this.listBoxDataSources, 0, 1);
            this.tableLayoutPanelLeft.Name = "tableLayoutPanelLeft";
            // 
            // labelDataSources
            // 
            resources.ApplyResources(this.labelDataSources, "labelDataSources");
            this.labelDataSources.Name = "labelDataSources";
            // 
            // tableLayoutPanelNewDelete
            // 
            resources.ApplyResources(this.tableLayoutPanelNewDelete, "tableLayoutPanelNewDelete");
            this.tableLayoutPanelNewDelete.Controls.Add(this.buttonDelete, 0, 0);
            this.tableLayoutPanelNewDelete.Controls.Add(this.buttonNew, 0, 0);
            this.tableLayoutPanelNewDelete.Name = "tableLayoutPanelNewDelete";
            // 
            // buttonDelete
            // 
            resources.ApplyResources(this.buttonDelete, "buttonDelete");
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.UseVisualStyleBackColor = true;
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // buttonNew
            // 
            resources.ApplyResources(this.buttonNew, "buttonNew");
            this.buttonNew.Name = "buttonNew";
            this.buttonNew.UseVisualStyleBackColor = true;
            this.buttonNew.Click += new System.EventHandler(this.buttonNew_Click);
            // 
            // listBoxDataSources
            // 
            resources.ApplyResources(this.listBoxDataSources, "listBoxDataSources");
            this.listBoxDataSources.FormattingEnabled = true;
            this.listBoxDataSources.Name = "listBoxDataSources";
            this.listBoxDataSources.SelectedIndexChanged += new System.EventHandler(this.listBoxDataSources_SelectedIndexChanged);
            // 
            // groupBoxRight
            // 
            this.groupBoxRight.Controls.Add(this.tableLayoutPanelRight);
            resources.ApplyResources(this.groupBoxRight, "groupBoxRight");
            this.groupBoxRight.Name = "groupBoxRight";
            this.groupBoxRight.TabStop = false;
            // 
            // tableLayoutPanelRight
            // 
            resources.ApplyResources(this.tableLayoutPanelRight, "tableLayoutPanelRight");
            this.tableLayoutPanelRight.Controls.Add(this.tableLayoutPanelLine2, 0, 1);
            this.tableLayoutPanelRight.Controls.Add(this.tableLayoutPanelLine1, 0, 0);
            this.tableLayoutPanelRight.Controls.Add(this.tableLayoutPanelLine3, 0, 2);
            this.tableLayoutPanelRight.Controls.Add(this.tableLayoutPanelLine4, 0, 3);
            this.tableLayoutPanelRight.Controls.Add(this.tableLayoutPanelLine5, 0, 4);
            this.tableLayoutPanelRight.Name = "tableLayoutPanelRight";
            // 
            // tableLayoutPanelLine2
            // 
            resources.ApplyResources(this.tableLayoutPanelLine2, "tableLayoutPanelLine2");
            this.tableLayoutPanelLine2.Controls.Add(this.comboBoxFamily, 3, 0);
            this.tableLayoutPanelLine2.Controls.Add(this.labelPort, 0, 0);
            this.tableLayoutPanelLine2.Controls.Add(this.textBoxPort, 1, 0);
            this.tableLayoutPanelLine2.Controls.Add(this.comboBoxProtocol, 2, 0);
            this.tableLayoutPanelLine2.Name = "tableLayoutPanelLine2";
            // 
            // comboBoxFamily
            // 
            resources.ApplyResources(this.comboBoxFamily, "comboBoxFamily");
            this.comboBoxFamily.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFamily.FormattingEnabled = true;
            this.comboBoxFamily.Name = "comboBoxFamily";
            this.comboBoxFamily.SelectedIndexChanged += new System.EventHandler(this.comboBoxFamily_SelectedIndexChanged);
            // 
            // labelPort
            // 
            resources.ApplyResources(this.labelPort, "labelPort");
            this.labelPort.Name = "labelPort";
            // 
            // textBoxPort
            // 
            resources.ApplyResources(this.textBoxPort, "textBoxPort");
            this.textBoxPort.Name = "textBoxPort";
            this.textBoxPort.TextChanged += new System.EventHandler(this.textBoxPort_TextChanged);
            this.textBoxPort.Enter += new System.EventHandler(this.textBoxPort_Enter);
            this.textBoxPort.Leave += new System.EventHandler(this.textBoxPort_Leave);
            // 
            // comboBoxProtocol
            // 
            resources.ApplyResources(this.comboBoxProtocol, "comboBoxProtocol");
            this.comboBoxProtocol.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxProtocol.FormattingEnabled = true;
            this.comboBoxProtocol.Name = "comboBoxProtocol";
            this.comboBoxProtocol.SelectedIndexChanged += new System.EventHandler(this.comboBoxProtocol_SelectedIndexChanged);
            // 
            // tableLayoutPanelLine1
            // 
            resources.ApplyResources(this.tableLayoutPanelLine1, "tableLayoutPanelLine1");
            this.tableLayoutPanelLine1.Controls.Add(this.labelName, 0, 0);
            this.tableLayoutPanelLine1.Controls.Add(this.textBoxName, 1, 0);
            this.tableLayoutPanelLine1.Controls.Add(this.checkBoxEnabled, 2, 0);
            this.tableLayoutPanelLine1.Controls.Add(this.buttonReset, 3, 0);
            this.tableLayoutPanelLine1.Name = "tableLayoutPanelLine1";
            // 
            // labelName
            // 
            resources.ApplyResources(this.labelName, "labelName");
            this.labelName.Name = "labelName";
            // 
            // textBoxName
            // 
            resources.ApplyResources(this.textBoxName, "textBoxName");
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.TextChanged += new System.EventHandler(this.textBoxName_TextChanged);
            this.textBoxName.Enter += new System.EventHandler(this.textBoxName_Enter);
            this.textBoxName.Leave += new System.EventHandler(this.textBoxName_Leave);
            // 
            // checkBoxEnabled
            // 
            resources.ApplyResources(this.checkBoxEnabled, "checkBoxEnabled");
            this.checkBoxEnabled.Name = "checkBoxEnabled";
            this.checkBoxEnabled.UseVisualStyleBackColor = true;
            this.checkBoxEnabled.CheckedChanged += new System.EventHandler(this.checkBoxEnabled_CheckedChanged);
            // 
            // buttonReset
            // 
            resources.ApplyResources(this.buttonReset, "buttonReset");
            this.buttonReset.Name = "buttonReset";
            this.buttonReset.UseVisualStyleBackColor = true;
            this.buttonReset.Click += new System.EventHandler(this.buttonReset_Click);
            // 
            // tableLayoutPanelLine3
            // 
            resources.ApplyResources(this.tableLayoutPanelLine3, "tableLayoutPanelLine3");
            this.tableLayoutPanelLine3.Controls.Add(this.labelSeparator, 0, 0);
            this.tableLayoutPanelLine3.Controls.Add(this.textBoxSeparator, 1, 0);
            this.tableLayoutPanelLine3.Controls.Add(this.comboBoxEcho, 2, 0);
            this.tableLayoutPanelLine3.Name = "tableLayoutPanelLine3";
            // 
            // labelSeparator
            // 
            resources.ApplyResources(this.labelSeparator, "labelSeparator");
            this.labelSeparator.Name = "labelSeparator";
            // 
            // textBoxSeparator
            // 
            resources.ApplyResources(this.textBoxSeparator, "textBoxSeparator");
            this.textBoxSeparator.Name = "textBoxSeparator";
            this.textBoxSeparator.TextChanged += new System.EventHandler(this.textBoxSeparator_TextChanged);
            this.textBoxSeparator.Enter += new System.EventHandler(this.textBoxSeparator_Enter);
            this.textBoxSeparator.Leave += new System.EventHandler(this.textBoxSeparator_Leave);
            // 
            // comboBoxEcho
            // 
            resources.ApplyResources(this.comboBoxEcho, "comboBoxEcho");
            this.comboBoxEcho.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEcho.FormattingEnabled = true;
            this.comboBoxEcho.Name = "comboBoxEcho";
            this.comboBoxEcho.SelectedIndexChanged += new System.EventHandler(this.comboBoxEcho_SelectedIndexChanged);
            // 
            // tableLayoutPanelLine4
            // 
            resources.ApplyResources(this.tableLayoutPanelLine4, "tableLayoutPanelLine4");
            this.tableLayoutPanelLine4.Controls.Add(this.comboBoxEncoding, 0, 0);
            this.tableLayoutPanelLine4.Controls.Add(this.checkBoxChooseAll, 1, 0);
            this.tableLayoutPanelLine4.Controls.Add(this.checkBoxLog, 2, 0);
            this.tableLayoutPanelLine4.Name = "tableLayoutPanelLine4";
            // 
            // comboBoxEncoding
            // 
            resources.ApplyResources(this.comboBoxEncoding, "comboBoxEncoding");
            this.comboBoxEncoding.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEncoding.FormattingEnabled = true;
            this.comboBoxEncoding.Name = "comboBoxEncoding";
            this.comboBoxEncoding.SelectedIndexChanged += new System.EventHandler(this.comboBoxEncoding_SelectedIndexChanged);
            // 
            // checkBoxChooseAll
            // 
            resources.ApplyResources(this.checkBoxChooseAll, "checkBoxChooseAll");
            this.checkBoxChooseAll.Name = "checkBoxChooseAll";
            this.checkBoxChooseAll.UseVisualStyleBackColor = true;
            this.checkBoxChooseAll.CheckedChanged += new System.EventHandler(this.checkBoxChooseAll_CheckedChanged);
            // 
            // checkBoxLog
            // 
            resources.ApplyResources(this.checkBoxLog, "checkBoxLog");
            this.checkBoxLog.Checked = true;
            this.checkBoxLog.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxLog.Name = "checkBoxLog";
            this.checkBoxLog.UseVisualStyleBackColor = true;
            this.checkBoxLog.CheckedChanged += new System.EventHandler(this.checkBoxLog_CheckedChanged);
            // 
            // tableLayoutPanelLine5
            // 
            resources.ApplyResources(this.tableLayoutPanelLine5, "tableLayoutPanelLine5");
            this.tableLayoutPanelLine5.Controls.Add(this.textBoxAllowedAddressesIpv6, 1, 1);
            this.tableLayoutPanelLine5.Controls.Add(this.textBoxAllowedAddresses, 0, 1);
            this.tableLayoutPanelLine5.Controls.Add(this.labelIpv4, 0, 0);
            this.tableLayoutPanelLine5.Controls.Add(this.labelIpv6, 1, 0);
            this.tableLayoutPanelLine5.Name = "tableLayoutPanelLine5";
            // 
            // textBoxAllowedAddressesIpv6
            // 
            this.textBoxAllowedAddressesIpv6.AcceptsReturn = true;
            resources.ApplyResources(this.textBoxAllowedAddressesIpv6, "textBoxAllowedAddressesIpv6");
            this.textBoxAllowedAddressesIpv6.Name = "textBoxAllowedAddressesIpv6";
            this.textBoxAllowedAddressesIpv6.TextChanged += new System.EventHandler(this.textBoxAllowedAddressesIpv6_TextChanged);
            this.textBoxAllowedAddressesIpv6.Enter += new System.EventHandler(this.textBoxAllowedAddressesIpv6_Enter);
            this.textBoxAllowedAddressesIpv6.Leave += new System.EventHandler(this.textBoxAllowedAddressesIpv6_Leave);
            // 
            // textBoxAllowedAddresses
            // 
            this.textBoxAllowedAddresses.AcceptsReturn = true;
            resources.ApplyResources(this.textBoxAllowedAddresses, "textBoxAllowedAddresses");
            this.textBoxAllowedAddresses.Name = "textBoxAllowedAddresses";
            this.textBoxAllowedAddresses.TextChanged += new System.EventHandler(this.textBoxAllowedAddresses_TextChanged);
            this.textBoxAllowedAddresses.Enter += new System.EventHandler(this.textBoxAllowedAddresses_Enter);
            this.textBoxAllowedAddresses.Leave += new System.EventHandler(this.textBoxAllowedAddresses_Leave);
            // 
            // labelIpv4
            // 
            resources.ApplyResources(this.labelIpv4, "labelIpv4");
            this.labelIpv4.Name = "labelIpv4";
            // 
            // labelIpv6
            // 
            resources.ApplyResources(this.labelIpv6, "labelIpv6");
            this.labelIpv6.Name = "labelIpv6";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxTab);
            this.Name = "GenericsEventsToolsOptionsDialogUserControl";
            this.groupBoxTab.ResumeLayout(false);
            this.tableLayoutPanelTab.ResumeLayout(false);
            this.tableLayoutPanelLeft.ResumeLayout(false);
            this.tableLayoutPanelLeft.PerformLayout();
            this.tableLayoutPanelNewDelete.ResumeLayout(false);
            this.groupBoxRight.ResumeLayout(false);
            this.tableLayoutPanelRight.ResumeLayout(false);
            this.tableLayoutPanelLine2.ResumeLayout(false);
            this.tableLayoutPanelLine2.PerformLayout();
            this.tableLayoutPanelLine1.ResumeLayout(false);
            this.tableLayoutPanelLine1.PerformLayout();
            this.tableLayoutPanelLine3.ResumeLayout(false);
            this.tableLayoutPanelLine3.PerformLayout();
            this.tableLayoutPanelLine4.ResumeLayout(false);
            this.tableLayoutPanelLine4.PerformLayout();
            this.tableLayoutPanelLine5.ResumeLayout(false);
            this.tableLayoutPanelLine5.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBoxTab;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelTab;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelLeft;
        private System.Windows.Forms.Label labelDataSources;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelNewDelete;
        private System.Windows.Forms.Button buttonDelete;
        private System.Windows.Forms.Button buttonNew;
        private System.Windows.Forms.ListBox listBoxDataSources;
        private System.Windows.Forms.GroupBox groupBoxRight;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelRight;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelLine1;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.CheckBox checkBoxEnabled;
        private System.Windows.Forms.Button buttonReset;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelLine2;
        private System.Windows.Forms.ComboBox comboBoxFamily;
        private System.Windows.Forms.Label labelPort;
        private System.Windows.Forms.TextBox textBoxPort;
        private System.Windows.Forms.ComboBox comboBoxProtocol;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelLine3;
        private System.Windows.Forms.TextBox textBoxSeparator;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelLine4;
        private System.Windows.Forms.ComboBox comboBoxEncoding;
        private System.Windows.Forms.CheckBox checkBoxChooseAll;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelLine5;
        private System.Windows.Forms.ComboBox comboBoxEcho;
        private System.Windows.Forms.Label labelSeparator;
        private System.Windows.Forms.CheckBox checkBoxLog;
        private System.Windows.Forms.TextBox textBoxAllowedAddressesIpv6;
        private System.Windows.Forms.TextBox textBoxAllowedAddresses;
        private System.Windows.Forms.Label labelIpv4;
        private System.Windows.Forms.Label labelIpv6;
    }
}
