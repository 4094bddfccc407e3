namespace VideoOS.LPR.Plugin.Admin.VideoSource
{
    partial class CharacterSizeTab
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CharacterSizeTab));
            this._characterSizeMinimumHeightUnitLabel = new System.Windows.Forms.Label();
            this._characterSizeMinimumHeightLabel = new System.Windows.Forms.Label();
            this._characterSizeMinimumHeightNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this._characterSizeMaximumHeightUnitLabel = new System.Windows.Forms.Label();
            this._characterSizeMaximumHeightLabel = new System.Windows.Forms.Label();
            this._characterSizeMaximumHeightNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this._helpLabel = new System.Windows.Forms.Label();
            this.platePictureBox = new VideoOS.LPR.Plugin.Admin.VideoSource.PlatePictureBox();
            ((System.ComponentModel.ISupportInitialize)(this._characterSizeMinimumHeightNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._characterSizeMaximumHeightNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // _characterSizeMinimumHeightUnitLabel
            // 
            resources.ApplyResources(this._characterSizeMinimumHeightUnitLabel, "_characterSizeMinimumHeightUnitLabel");
            this._characterSizeMinimumHeightUnitLabel.Name = "_characterSizeMinimumHeightUnitLabel";
            // 
            // _characterSizeMinimumHeightLabel
            // 
            resources.ApplyResources(this._characterSizeMinimumHeightLabel, "_characterSizeMinimumHeightLabel");
            this._characterSizeMinimumHeightLabel.Name = "_characterSizeMinimumHeightLabel";
            // 
            // _characterSizeMinimumHeightNumericUpDown
            // 
            this._characterSizeMinimumHeightNumericUpDown.DecimalPlaces = 1;
            this._characterSizeMinimumHeightNumericUpDown.Increment = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            resources.ApplyResources(this._characterSizeMinimumHeightNumericUpDown, "_characterSizeMinimumHeightNumericUpDown");
            this._characterSizeMinimumHeightNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this._characterSizeMinimumHeightNumericUpDown.Name = "_characterSizeMinimumHeightNumericUpDown";
            this._characterSizeMinimumHeightNumericUpDown.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this._characterSizeMinimumHeightNumericUpDown.ValueChanged += new System.EventHandler(this.OnUserChange);
            this._characterSizeMinimumHeightNumericUpDown.Enter += new System.EventHandler(this.UpdateCharacterHeight);
            // 
            // _characterSizeMaximumHeightUnitLabel
            // 
            resources.ApplyResources(this._characterSizeMaximumHeightUnitLabel, "_characterSizeMaximumHeightUnitLabel");
            this._characterSizeMaximumHeightUnitLabel.Name = "_characterSizeMaximumHeightUnitLabel";
            // 
            // _characterSizeMaximumHeightLabel
            // 
            resources.ApplyResources(this._characterSizeMaximumHeightLabel, "_characterSizeMaximumHeightLabel");
            this._characterSizeMaximumHeightLabel.Name = "_characterSizeMaximumHeightLabel";
            // 
            // _characterSizeMaximumHeightNumericUpDown
            // 
            this._characterSizeMaximumHeightNumericUpDown.DecimalPlaces = 1;
            this._characterSizeMaximumHeightNumericUpDown.Increment = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            resources.ApplyResources(this._characterSizeMaximumHeightNumericUpDown, "_characterSizeMaximumHeightNumericUpDown");
            this._characterSizeMaximumHeightNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this._characterSizeMaximumHeightNumericUpDown.Name = "_characterSizeMaximumHeightNumericUpDown";
            this._characterSizeMaximumHeightNumericUpDown.Value = new decimal(new int[] {
            15,
            0,
            0,
            0});
            this._characterSizeMaximumHeightNumericUpDown.ValueChanged += new System.EventHandler(this.OnUserChange);
            this._characterSizeMaximumHeightNumericUpDown.Enter += new System.EventHandler(this.UpdateCharacterHeight);
            // 
            // _helpLabel
            // 
            resources.ApplyResources(this._helpLabel, "_helpLabel");
            this._helpLabel.Name = "_helpLabel";
            // 
            // platePictureBox
            // 
            this.platePictureBox.Angle = 0F;
            this.platePictureBox.CharacterHeight = 0F;
            resources.ApplyResources(this.platePictureBox, "platePictureBox");
            this.platePictureBox.Name = "platePictureBox";
            this.platePictureBox.PlateCenter = ((System.Drawing.PointF)(resources.GetObject("platePictureBox.PlateCenter")));
            this.platePictureBox.ZoomCenter = ((System.Drawing.PointF)(resources.GetObject("platePictureBox.ZoomCenter")));
            // 
            // CharacterSizeTab
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.platePictureBox);
            this.Controls.Add(this._characterSizeMaximumHeightUnitLabel);
            this.Controls.Add(this._characterSizeMaximumHeightLabel);
            this.Controls.Add(this._characterSizeMaximumHeightNumericUpDown);
            this.Controls.Add(this._characterSizeMinimumHeightUnitLabel);
            this.Controls.Add(this._characterSizeMinimumHeightLabel);
            this.Controls.Add(this._characterSizeMinimumHeightNumericUpDown);
            this.Controls.Add(this._helpLabel);
            this.Name = "CharacterSizeTab";
            ((System.ComponentModel.ISupportInitialize)(this._characterSizeMinimumHeightNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._characterSizeMaximumHeightNumericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.Label _characterSizeMinimumHeightUnitLabel;
        private System.Windows.Forms.Label _characterSizeMinimumHeightLabel;
        private System.Windows.Forms.NumericUpDown _characterSizeMinimumHeightNumericUpDown;
        private System.Windows.Forms.Label _characterSizeMaximumHeightUnitLabel;
        private System.Windows.Forms.Label _characterSizeMaximumHeightLabel;
        private System.Windows.Forms.NumericUpDown _characterSizeMaximumHeightNumericUpDown;
        private PlatePictureBox platePictureBox;
        private System.Windows.Forms.Label _helpLabel;
    }
}
