using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace VideoOS.Administration.AddIn
{
    partial class UserControlPropertyGrid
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
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlPropertyGrid));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this._propertyGrid = new PropertyGrid();
            this._cboHardwareFilter = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this._lblGeneralMessage = new Infragistics.Win.Misc.UltraLabel();
            ((System.ComponentModel.ISupportInitialize)(this._cboHardwareFilter)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _propertyGrid
            // 
            this._propertyGrid.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this._propertyGrid, "_propertyGrid");
            this._propertyGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
            this._propertyGrid.Name = "_propertyGrid";
            this._propertyGrid.ToolbarVisible = false;
            this._propertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(this.propertyGrid_PropertyValueChanged);
            // 
            // _cboHardwareFilter
            // 
            resources.ApplyResources(this._cboHardwareFilter, "_cboHardwareFilter");
            this._cboHardwareFilter.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this._cboHardwareFilter.Name = "_cboHardwareFilter";
            this._cboHardwareFilter.SelectionChanged += new System.EventHandler(this._cboHardwareFilter_SelectionChanged);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this._cboHardwareFilter, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this._propertyGrid, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this._lblGeneralMessage, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // _lblGeneralMessage
            // 
            appearance1.ForeColor = System.Drawing.Color.Red;
            resources.ApplyResources(appearance1, "appearance1");
            resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
            appearance1.ForceApplyResources = "FontData|";
            this._lblGeneralMessage.Appearance = appearance1;
            resources.ApplyResources(this._lblGeneralMessage, "_lblGeneralMessage");
            this._lblGeneralMessage.Name = "_lblGeneralMessage";
            // 
            // UserControlPropertyGrid
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "UserControlPropertyGrid";
            ((System.ComponentModel.ISupportInitialize)(this._cboHardwareFilter)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private PropertyGrid _propertyGrid;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor _cboHardwareFilter;
        private TableLayoutPanel tableLayoutPanel1;
        private Infragistics.Win.Misc.UltraLabel _lblGeneralMessage;
    }
}
