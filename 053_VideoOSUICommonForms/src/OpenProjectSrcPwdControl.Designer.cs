namespace VideoOS.UI.Common.Forms
{
    partial class OpenProjectSrcPwdControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OpenProjectSrcPwdControl));
            this._projectNameLabel = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this._passwordDataGridView = new System.Windows.Forms.DataGridView();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this._passwordDataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // _projectNameLabel
            // 
            resources.ApplyResources(this._projectNameLabel, "_projectNameLabel");
            this._projectNameLabel.Name = "_projectNameLabel";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // _passwordDataGridView
            // 
            this._passwordDataGridView.AllowUserToAddRows = false;
            this._passwordDataGridView.AllowUserToDeleteRows = false;
            this._passwordDataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this._passwordDataGridView.BackgroundColor = System.Drawing.Color.White;
            this._passwordDataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._passwordDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._passwordDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2});
            resources.ApplyResources(this._passwordDataGridView, "_passwordDataGridView");
            this._passwordDataGridView.Name = "_passwordDataGridView";
            this._passwordDataGridView.RowHeadersVisible = false;
            this._passwordDataGridView.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this._passwordDataGridView_CellEnter);
            this._passwordDataGridView.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this._passwordDataGridView_CellFormatting);
            this._passwordDataGridView.CellStateChanged += new System.Windows.Forms.DataGridViewCellStateChangedEventHandler(this._passwordDataGridView_CellStateChanged);
            this._passwordDataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this._passwordDataGridView_CellValueChanged);
            this._passwordDataGridView.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this._passwordDataGridView_EditingControlShowing);
            // 
            // Column1
            // 
            this.Column1.FillWeight = 300F;
            resources.ApplyResources(this.Column1, "Column1");
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            this.Column1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column2
            // 
            this.Column2.FillWeight = 300F;
            resources.ApplyResources(this.Column2, "Column2");
            this.Column2.Name = "Column2";
            this.Column2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // OpenProjectSrcPwdControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this._passwordDataGridView);
            this.Controls.Add(this._projectNameLabel);
            this.Controls.Add(this.label1);
            this.Name = "OpenProjectSrcPwdControl";
            ((System.ComponentModel.ISupportInitialize)(this._passwordDataGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label _projectNameLabel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DataGridView _passwordDataGridView;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
    }
}
