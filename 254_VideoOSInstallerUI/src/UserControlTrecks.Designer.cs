namespace VideoOS.Installer.UI
{
    using System.ComponentModel;
    using System.Windows.Forms;

    partial class UserControlTrecks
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
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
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
            this.tableLayoutPanelTrecks = new System.Windows.Forms.TableLayoutPanel();
            this.SuspendLayout();
            // 
            // tableLayoutPanelTrecks
            // 
            this.tableLayoutPanelTrecks.ColumnCount = 2;
            this.tableLayoutPanelTrecks.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 36F));
            this.tableLayoutPanelTrecks.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 64F));
            this.tableLayoutPanelTrecks.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelTrecks.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelTrecks.Name = "tableLayoutPanelTrecks";
            this.tableLayoutPanelTrecks.RowCount = 1;
            this.tableLayoutPanelTrecks.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelTrecks.Size = new System.Drawing.Size(540, 334);
            this.tableLayoutPanelTrecks.TabIndex = 0;
            // 
            // UserControlTrecks
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanelTrecks);
            this.Name = "UserControlTrecks";
            this.Size = new System.Drawing.Size(540, 334);
            this.ResumeLayout(false);
        }

        #endregion

        private TableLayoutPanel tableLayoutPanelTrecks;
    }
}
