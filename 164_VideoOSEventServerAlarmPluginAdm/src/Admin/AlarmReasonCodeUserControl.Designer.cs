namespace VideoOS.EventServer.AlarmPlugin.Admin.Admin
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

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlarmReasonCodeUserControl));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            this._reasonDataGridView = new System.Windows.Forms.DataGridView();
            this._reasonLabel = new System.Windows.Forms.Label();
            this._enableReasonCodesCheckBox = new System.Windows.Forms.CheckBox();
            this._reasonCodeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._reasonCommentColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._reasonCommentButtonColumn = new System.Windows.Forms.DataGridViewButtonColumn();
            this._reasonDataColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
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
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this._reasonDataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this._reasonDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._reasonDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this._reasonCodeColumn,
            this._reasonCommentColumn,
            this._reasonCommentButtonColumn,
            this._reasonDataColumn});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this._reasonDataGridView.DefaultCellStyle = dataGridViewCellStyle2;
            this._reasonDataGridView.MultiSelect = false;
            this._reasonDataGridView.Name = "_reasonDataGridView";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this._reasonDataGridView.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this._reasonDataGridView.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this._reasonDataGridView_CellContentClick);
            this._reasonDataGridView.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this._reasonDataGridView_CellPainting);
            this._reasonDataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this._reasonDataGridView_CellValueChanged);
            this._reasonDataGridView.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this._reasonDataGridView_RowsAdded);
            this._reasonDataGridView.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this._reasonDataGridView_RowsRemoved);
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
            // _reasonCodeColumn
            // 
            this._reasonCodeColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this._reasonCodeColumn.Frozen = true;
            resources.ApplyResources(this._reasonCodeColumn, "_reasonCodeColumn");
            this._reasonCodeColumn.MaxInputLength = 110;
            this._reasonCodeColumn.Name = "_reasonCodeColumn";
            // 
            // _reasonCommentColumn
            // 
            this._reasonCommentColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this._reasonCommentColumn.DefaultCellStyle = dataGridViewCellStyle4;
            this._reasonCommentColumn.Frozen = true;
            resources.ApplyResources(this._reasonCommentColumn, "_reasonCommentColumn");
            this._reasonCommentColumn.MaxInputLength = 4096;
            this._reasonCommentColumn.Name = "_reasonCommentColumn";
            // 
            // _reasonCommentButtonColumn
            // 
            this._reasonCommentButtonColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this._reasonCommentButtonColumn.DefaultCellStyle = dataGridViewCellStyle5;
            resources.ApplyResources(this._reasonCommentButtonColumn, "_reasonCommentButtonColumn");
            this._reasonCommentButtonColumn.Name = "_reasonCommentButtonColumn";
            this._reasonCommentButtonColumn.ReadOnly = true;
            this._reasonCommentButtonColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this._reasonCommentButtonColumn.Text = "...";
            this._reasonCommentButtonColumn.UseColumnTextForButtonValue = true;
            // 
            // _reasonDataColumn
            // 
            resources.ApplyResources(this._reasonDataColumn, "_reasonDataColumn");
            this._reasonDataColumn.MaxInputLength = 110;
            this._reasonDataColumn.Name = "_reasonDataColumn";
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
        private System.Windows.Forms.Label _reasonLabel;
        private System.Windows.Forms.DataGridViewTextBoxColumn _reasonCodeColumn;
        private System.Windows.Forms.CheckBox _enableReasonCodesCheckBox;
        private System.Windows.Forms.DataGridViewTextBoxColumn _reasonCommentColumn;
        private System.Windows.Forms.DataGridViewButtonColumn _reasonCommentButtonColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn _reasonDataColumn;
    }
}
