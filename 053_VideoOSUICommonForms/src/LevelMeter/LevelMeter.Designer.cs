namespace VideoOS.UI.Common.Forms.LevelMeter
{
    partial class LevelMeter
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
            this._levelMeterPanel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // _levelMeterPanel
            // 
            this._levelMeterPanel.BackColor = System.Drawing.Color.Transparent;
            this._levelMeterPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._levelMeterPanel.Location = new System.Drawing.Point(0, 0);
            this._levelMeterPanel.Name = "_levelMeterPanel";
            this._levelMeterPanel.Size = new System.Drawing.Size(139, 17);
            this._levelMeterPanel.TabIndex = 2;
            this._levelMeterPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.levelMeterPanel_Paint);
            // 
            // LevelMeter
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Gray;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this._levelMeterPanel);
            this.Name = "LevelMeter";
            this.Size = new System.Drawing.Size(139, 17);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel _levelMeterPanel;
    }
}
