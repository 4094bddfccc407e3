using VideoOS.CUDAPlugin.UI;
using System.ComponentModel;
using System.Windows.Forms;

namespace VideoOS.CUDAPlugin.UI
{
    partial class OptionsDialog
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(OptionsDialog));
            this.enableCUDACheckBox = new CheckBox();
            this.cudaGroupBox = new GroupBox();
            this.labelWarning = new Label();
            this.panelWarning = new Panel();
            this.cudaGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // enableCUDACheckBox
            // 
            resources.ApplyResources(this.enableCUDACheckBox, "enableCUDACheckBox");
            this.enableCUDACheckBox.Name = "enableCUDACheckBox";
            this.enableCUDACheckBox.UseVisualStyleBackColor = true;
            this.enableCUDACheckBox.CheckedChanged += new System.EventHandler(this.enableCUDACheckBox_CheckedChanged);
            // 
            // cudaGroupBox
            // 
            resources.ApplyResources(this.cudaGroupBox, "cudaGroupBox");
            this.cudaGroupBox.Controls.Add(this.labelWarning);
            this.cudaGroupBox.Controls.Add(this.panelWarning);
            this.cudaGroupBox.Controls.Add(this.enableCUDACheckBox);
            this.cudaGroupBox.Name = "cudaGroupBox";
            this.cudaGroupBox.TabStop = false;
            // 
            // labelWarning
            // 
            resources.ApplyResources(this.labelWarning, "labelWarning");
            this.labelWarning.Name = "labelWarning";
            // 
            // panelWarning
            // 
            this.panelWarning.BackgroundImage = Resource.warning_16x16;
            resources.ApplyResources(this.panelWarning, "panelWarning");
            this.panelWarning.Name = "panelWarning";
            // 
            // OptionsDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.cudaGroupBox);
            this.Name = "OptionsDialog";
            this.Load += new System.EventHandler(this.OptionsDialog_Load);
            this.cudaGroupBox.ResumeLayout(false);
            this.cudaGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private CheckBox enableCUDACheckBox;
        private GroupBox cudaGroupBox;
        private Panel panelWarning;
        private Label labelWarning;
    }
}
