namespace VideoOS.Event.PlatformPlugin.Admin
{
    partial class AlarmReasonCodeUserControl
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlarmReasonCodeUserControl));
            System.Windows.Forms.DataGridViewCellStyle columnHeadersStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle defaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle rowHeadersStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this._reasonDataGridView = new System.Windows.Forms.DataGridView();
            this._reasonColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._reasonLabel = new System.Windows.Forms.Label();
            this._enableReasonCodesCheckBox = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this._reasonDataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // _reasonDataGridView
            // 
            this._reasonDataGridView.AllowUserToResizeRows = false;
            resources.ApplyResources(this._reasonDataGridView, "_reasonDataGridView");
            this._reasonDataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this._reasonDataGridView.BackgroundColor = System.Drawing.SystemColors.Control;
            this._reasonDataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            columnHeadersStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            columnHeadersStyle.BackColor = System.Drawing.SystemColors.Control;
            columnHeadersStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            columnHeadersStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            columnHeadersStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            columnHeadersStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            columnHeadersStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this._reasonDataGridView.ColumnHeadersDefaultCellStyle = columnHeadersStyle;
            this._reasonDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._reasonDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this._reasonColumn});
            defaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = System.Drawing.SystemColors.Window;
            defaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            defaultCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            defaultCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            defaultCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            defaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this._reasonDataGridView.DefaultCellStyle = defaultCellStyle;
            this._reasonDataGridView.MultiSelect = false;
            this._reasonDataGridView.Name = "_reasonDataGridView";
            rowHeadersStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            rowHeadersStyle.BackColor = System.Drawing.SystemColors.Control;
            rowHeadersStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            rowHeadersStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            rowHeadersStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            rowHeadersStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            rowHeadersStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this._reasonDataGridView.RowHeadersDefaultCellStyle = rowHeadersStyle;
            this._reasonDataGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this._reasonDataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this._reasonDataGridView_CellValueChanged);
            this._reasonDataGridView.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this._reasonDataGridView_RowsAdded);
            this._reasonDataGridView.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this._reasonDataGridView_RowsRemoved);
            // 
            // _reasonColumn
            // 
            resources.ApplyResources(this._reasonColumn, "_reasonColumn");
            this._reasonColumn.Name = "_reasonColumn";
            // 
            // _reasonLabel
            // 
            resources.ApplyResources(this._reasonLabel, "_reasonLabel");
            this._reasonLabel.Name = "_reasonLabel";
            // 
            // _enableReasonCodesCheckBox
            // 
            resources.ApplyResources(this._enableReasonCodesCheckBox, "_enableReasonCodesCheckBox");
            this._enableReasonCodesCheckBox.Name = "_enableReasonCodesCheckBox";
            this._enableReasonCodesCheckBox.UseVisualStyleBackColor = true;
            this._enableReasonCodesCheckBox.CheckedChanged += new System.EventHandler(this._enableReasonCodesCheckBox_CheckedChanged);
            // 
            // AlarmReasonCodeUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._enableReasonCodesCheckBox);
            this.Controls.Add(this._reasonLabel);
            this.Controls.Add(this._reasonDataGridView);
            this.Name = "AlarmReasonCodeUserControl";
            ((System.ComponentModel.ISupportInitialize)(this._reasonDataGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.DataGridView _reasonDataGridView;
        private System.Windows.Forms.DataGridViewTextBoxColumn _reasonColumn;
        private System.Windows.Forms.Label _reasonLabel;
        private System.Windows.Forms.CheckBox _enableReasonCodesCheckBox;
    }
}
