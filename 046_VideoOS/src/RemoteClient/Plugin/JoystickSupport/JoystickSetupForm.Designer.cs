namespace VideoOS.RemoteClient.Plugin.JoystickSupport
{
    partial class JoystickSetupForm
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JoystickSetupForm));
            this._axisGrid = new SourceGrid2.Grid();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.tbPanTilt = new System.Windows.Forms.TrackBar();
            this.tbZoom = new System.Windows.Forms.TrackBar();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this._buttonsGrid = new SourceGrid2.Grid();
            this._joystickComboBox = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this._updatePreviewTimer = new System.Windows.Forms.Timer(this.components);
            this._disableCheckBox = new System.Windows.Forms.CheckBox();
            this.groupBox4.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbPanTilt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbZoom)).BeginInit();
            this.groupBox5.SuspendLayout();
            this.SuspendLayout();
            // 
            // _axisGrid
            // 
            resources.ApplyResources(this._axisGrid, "_axisGrid");
            this._axisGrid.AutoSizeMinHeight = 10;
            this._axisGrid.AutoSizeMinWidth = 10;
            this._axisGrid.AutoStretchColumnsToFitWidth = false;
            this._axisGrid.AutoStretchRowsToFitHeight = false;
            this._axisGrid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._axisGrid.ContextMenuStyle = SourceGrid2.ContextMenuStyle.None;
            this._axisGrid.CustomSort = false;
            this._axisGrid.FocusStyle = SourceGrid2.FocusStyle.None;
            this._axisGrid.GridToolTipActive = true;
            this._axisGrid.Name = "_axisGrid";
            this._axisGrid.SpecialKeys = ((SourceGrid2.GridSpecialKeys)(((((((((SourceGrid2.GridSpecialKeys.Arrows | SourceGrid2.GridSpecialKeys.Tab) 
            | SourceGrid2.GridSpecialKeys.PageDownUp) 
            | SourceGrid2.GridSpecialKeys.Enter) 
            | SourceGrid2.GridSpecialKeys.Escape) 
            | SourceGrid2.GridSpecialKeys.Control) 
            | SourceGrid2.GridSpecialKeys.Shift) 
            | SourceGrid2.GridSpecialKeys.CtrlShiftEnter) 
            | SourceGrid2.GridSpecialKeys.CtrlC) 
            | SourceGrid2.GridSpecialKeys.Delete));
            this._axisGrid.Enter += new System.EventHandler(this._axisGrid_Enter);
            // 
            // groupBox4
            // 
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Controls.Add(this.groupBox1);
            this.groupBox4.Controls.Add(this._axisGrid);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.tableLayoutPanel1);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.label3, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.tbPanTilt, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.tbZoom, 1, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // tbPanTilt
            // 
            resources.ApplyResources(this.tbPanTilt, "tbPanTilt");
            this.tbPanTilt.LargeChange = 10;
            this.tbPanTilt.Maximum = 100;
            this.tbPanTilt.Name = "tbPanTilt";
            this.tbPanTilt.TickFrequency = 10;
            this.tbPanTilt.Scroll += new System.EventHandler(this.tbPanTilt_Scroll);
            // 
            // tbZoom
            // 
            resources.ApplyResources(this.tbZoom, "tbZoom");
            this.tbZoom.LargeChange = 10;
            this.tbZoom.Maximum = 100;
            this.tbZoom.Name = "tbZoom";
            this.tbZoom.TickFrequency = 10;
            this.tbZoom.Scroll += new System.EventHandler(this.tbZoom_Scroll);
            // 
            // groupBox5
            // 
            resources.ApplyResources(this.groupBox5, "groupBox5");
            this.groupBox5.Controls.Add(this._buttonsGrid);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.TabStop = false;
            // 
            // _buttonsGrid
            // 
            resources.ApplyResources(this._buttonsGrid, "_buttonsGrid");
            this._buttonsGrid.AutoSizeMinHeight = 10;
            this._buttonsGrid.AutoSizeMinWidth = 10;
            this._buttonsGrid.AutoStretchColumnsToFitWidth = false;
            this._buttonsGrid.AutoStretchRowsToFitHeight = false;
            this._buttonsGrid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._buttonsGrid.ContextMenuStyle = SourceGrid2.ContextMenuStyle.None;
            this._buttonsGrid.CustomSort = false;
            this._buttonsGrid.FocusStyle = SourceGrid2.FocusStyle.None;
            this._buttonsGrid.GridToolTipActive = true;
            this._buttonsGrid.Name = "_buttonsGrid";
            this._buttonsGrid.SpecialKeys = ((SourceGrid2.GridSpecialKeys)(((((((((SourceGrid2.GridSpecialKeys.Arrows | SourceGrid2.GridSpecialKeys.Tab) 
            | SourceGrid2.GridSpecialKeys.PageDownUp) 
            | SourceGrid2.GridSpecialKeys.Enter) 
            | SourceGrid2.GridSpecialKeys.Escape) 
            | SourceGrid2.GridSpecialKeys.Control) 
            | SourceGrid2.GridSpecialKeys.Shift) 
            | SourceGrid2.GridSpecialKeys.CtrlShiftEnter) 
            | SourceGrid2.GridSpecialKeys.CtrlC) 
            | SourceGrid2.GridSpecialKeys.Delete));
            this._buttonsGrid.Enter += new System.EventHandler(this._buttonsGrid_Enter);
            // 
            // _joystickComboBox
            // 
            resources.ApplyResources(this._joystickComboBox, "_joystickComboBox");
            this._joystickComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._joystickComboBox.Name = "_joystickComboBox";
            this._joystickComboBox.SelectedIndexChanged += new System.EventHandler(this._joystickComboBox_SelectedIndexChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Name = "label1";
            // 
            // _updatePreviewTimer
            // 
            this._updatePreviewTimer.Tick += new System.EventHandler(this._updatePreviewTimer_Tick);
            // 
            // _disableCheckBox
            // 
            resources.ApplyResources(this._disableCheckBox, "_disableCheckBox");
            this._disableCheckBox.Name = "_disableCheckBox";
            this._disableCheckBox.CheckedChanged += new System.EventHandler(this._disableCheckBox_CheckedChanged);
            // 
            // JoystickSetupForm
            // 
            this.Controls.Add(this._joystickComboBox);
            this.Controls.Add(this._disableCheckBox);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox5);
            resources.ApplyResources(this, "$this");
            this.MinimumSize = new System.Drawing.Size(300, 400);
            this.Name = "JoystickSetupForm";
            this.groupBox4.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbPanTilt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbZoom)).EndInit();
            this.groupBox5.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private SourceGrid2.Grid _axisGrid;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.GroupBox groupBox5;
        private SourceGrid2.Grid _buttonsGrid;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox _joystickComboBox;
        private System.Windows.Forms.Timer _updatePreviewTimer;
        private System.Windows.Forms.CheckBox _disableCheckBox;
        private System.Windows.Forms.TrackBar tbZoom;
        private System.Windows.Forms.TrackBar tbPanTilt;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    }
}
