namespace VideoOS.Installer.UI
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    partial class UserControlMissingPrerqError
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
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.messageLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            //
            // tableLayoutPanel1
            //
            this.tableLayoutPanel1.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.BackColor = Color.Transparent;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel1.Location = new Point(0, 16);
            this.tableLayoutPanel1.MaximumSize = new Size(534, 242);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 242F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 242F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 242F));
            this.tableLayoutPanel1.Size = new Size(534, 242);
            this.tableLayoutPanel1.TabIndex = 0;
            //
            // messageLabel
            //
            this.messageLabel.AutoSize = true;
            this.messageLabel.Dock = DockStyle.Top;
            this.messageLabel.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.messageLabel.Location = new Point(0, 0);
            this.messageLabel.MaximumSize = new Size(532, 242);
            this.messageLabel.Name = "messageLabel";
            this.messageLabel.Size = new Size(91, 15);
            this.messageLabel.TabIndex = 1;
            this.messageLabel.Text = "messageLabel";
            //
            // UserControlMissingPrerqError
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Transparent;
            this.Controls.Add(this.messageLabel);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "UserControlMissingPrerqError";
            this.Size = new Size(534, 258);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private TableLayoutPanel tableLayoutPanel1;
        private Label messageLabel;
    }
}
