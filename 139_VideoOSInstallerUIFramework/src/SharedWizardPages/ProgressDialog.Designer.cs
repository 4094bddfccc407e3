using System.Diagnostics.CodeAnalysis;
using VideoOS.Installer.UI.Framework.Properties;
namespace VideoOS.Installer.UI.Framework.SharedWizardPages
{
    partial class ProgressDialog
    {
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            this.progressBarTotal = new System.Windows.Forms.ProgressBar();
            this.progressBarSubtask = new System.Windows.Forms.ProgressBar();
            this.labelProgressTotal = new System.Windows.Forms.Label();
            this.labelProgressSubtask = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // progressBarTotal
            // 
            this.progressBarTotal.Location = new System.Drawing.Point(28, 57);
            this.progressBarTotal.Name = "progressBarTotal";
            this.progressBarTotal.Size = new System.Drawing.Size(467, 27);
            this.progressBarTotal.TabIndex = 0;
            // 
            // progressBarSubtask
            // 
            this.progressBarSubtask.Location = new System.Drawing.Point(28, 128);
            this.progressBarSubtask.Name = "progressBarSubtask";
            this.progressBarSubtask.Size = new System.Drawing.Size(467, 27);
            this.progressBarSubtask.TabIndex = 1;
            // 
            // labelProgressTotal
            // 
            this.labelProgressTotal.AutoSize = true;
            this.labelProgressTotal.Location = new System.Drawing.Point(25, 87);
            this.labelProgressTotal.Name = "labelProgressTotal";
            this.labelProgressTotal.Size = new System.Drawing.Size(31, 13);
            this.labelProgressTotal.TabIndex = 2;
            this.labelProgressTotal.Text = "Total";
            // 
            // labelProgressSubtask
            // 
            this.labelProgressSubtask.AutoSize = true;
            this.labelProgressSubtask.Location = new System.Drawing.Point(25, 158);
            this.labelProgressSubtask.Name = "labelProgressSubtask";
            this.labelProgressSubtask.Size = new System.Drawing.Size(35, 13);
            this.labelProgressSubtask.TabIndex = 3;
            this.labelProgressSubtask.Text = "Subtask";
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(417, 210);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 4;
            this.buttonCancel.Text = Resources.btnCancel;
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
            // 
            // ProgressDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(524, 245);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.labelProgressSubtask);
            this.Controls.Add(this.labelProgressTotal);
            this.Controls.Add(this.progressBarSubtask);
            this.Controls.Add(this.progressBarTotal);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProgressDialog";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Configuration Backup";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ProgressBar progressBarTotal;
        private System.Windows.Forms.ProgressBar progressBarSubtask;
        private System.Windows.Forms.Label labelProgressTotal;
        private System.Windows.Forms.Label labelProgressSubtask;
        private System.Windows.Forms.Button buttonCancel;
    }
}
