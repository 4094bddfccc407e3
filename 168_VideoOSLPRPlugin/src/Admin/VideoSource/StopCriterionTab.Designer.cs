namespace VideoOS.LPR.Plugin.Admin.VideoSource {
    partial class StopCriterionTab {

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StopCriterionTab));
            this.gbStoppingCriteria = new System.Windows.Forms.GroupBox();
            this.lblTimeLimitUnit = new System.Windows.Forms.Label();
            this.nudTimeLimit = new System.Windows.Forms.NumericUpDown();
            this.lblMinConfidenceUnit = new System.Windows.Forms.Label();
            this.nudMinConfidence = new System.Windows.Forms.NumericUpDown();
            this.cbMinConfidence = new System.Windows.Forms.CheckBox();
            this.cbTimeLimit = new System.Windows.Forms.CheckBox();
            this.gbProcessingSteps = new System.Windows.Forms.GroupBox();
            this.cbInterlaced = new System.Windows.Forms.CheckBox();
            this.lblRejectConfidenceUnit = new System.Windows.Forms.Label();
            this.lblDetectPlatesUnit = new System.Windows.Forms.Label();
            this.nudRejectConfidence = new System.Windows.Forms.NumericUpDown();
            this.cbRejectConfidence = new System.Windows.Forms.CheckBox();
            this.nudMaxPlates = new System.Windows.Forms.NumericUpDown();
            this.cbMaxPlates = new System.Windows.Forms.CheckBox();
            this.gbNote = new System.Windows.Forms.GroupBox();
            this.lblNote = new System.Windows.Forms.Label();
            this.gbFrameRate = new System.Windows.Forms.GroupBox();
            this.lblFrameRateUnit = new System.Windows.Forms.Label();
            this.nudFrameRate = new System.Windows.Forms.NumericUpDown();
            this.cbFrameRate = new System.Windows.Forms.CheckBox();
            this.gbStoppingCriteria.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudTimeLimit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMinConfidence)).BeginInit();
            this.gbProcessingSteps.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudRejectConfidence)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMaxPlates)).BeginInit();
            this.gbNote.SuspendLayout();
            this.gbFrameRate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudFrameRate)).BeginInit();
            this.SuspendLayout();
            // 
            // gbStoppingCriteria
            // 
            resources.ApplyResources(this.gbStoppingCriteria, "gbStoppingCriteria");
            this.gbStoppingCriteria.Controls.Add(this.lblTimeLimitUnit);
            this.gbStoppingCriteria.Controls.Add(this.nudTimeLimit);
            this.gbStoppingCriteria.Controls.Add(this.lblMinConfidenceUnit);
            this.gbStoppingCriteria.Controls.Add(this.nudMinConfidence);
            this.gbStoppingCriteria.Controls.Add(this.cbMinConfidence);
            this.gbStoppingCriteria.Controls.Add(this.cbTimeLimit);
            this.gbStoppingCriteria.Name = "gbStoppingCriteria";
            this.gbStoppingCriteria.TabStop = false;
            // 
            // lblTimeLimitUnit
            // 
            resources.ApplyResources(this.lblTimeLimitUnit, "lblTimeLimitUnit");
            this.lblTimeLimitUnit.Name = "lblTimeLimitUnit";
            // 
            // nudTimeLimit
            // 
            resources.ApplyResources(this.nudTimeLimit, "nudTimeLimit");
            this.nudTimeLimit.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nudTimeLimit.Name = "nudTimeLimit";
            this.nudTimeLimit.ValueChanged += new System.EventHandler(this.OnUserChange);
            // 
            // lblMinConfidenceUnit
            // 
            resources.ApplyResources(this.lblMinConfidenceUnit, "lblMinConfidenceUnit");
            this.lblMinConfidenceUnit.Name = "lblMinConfidenceUnit";
            // 
            // nudMinConfidence
            // 
            this.nudMinConfidence.DecimalPlaces = 1;
            resources.ApplyResources(this.nudMinConfidence, "nudMinConfidence");
            this.nudMinConfidence.Name = "nudMinConfidence";
            this.nudMinConfidence.ValueChanged += new System.EventHandler(this.OnUserChange);
            // 
            // cbMinConfidence
            // 
            resources.ApplyResources(this.cbMinConfidence, "cbMinConfidence");
            this.cbMinConfidence.Name = "cbMinConfidence";
            this.cbMinConfidence.UseVisualStyleBackColor = true;
            this.cbMinConfidence.CheckedChanged += new System.EventHandler(this.CheckedChanged);
            // 
            // cbTimeLimit
            // 
            resources.ApplyResources(this.cbTimeLimit, "cbTimeLimit");
            this.cbTimeLimit.Name = "cbTimeLimit";
            this.cbTimeLimit.UseVisualStyleBackColor = true;
            this.cbTimeLimit.CheckedChanged += new System.EventHandler(this.CheckedChanged);
            // 
            // gbProcessingSteps
            // 
            resources.ApplyResources(this.gbProcessingSteps, "gbProcessingSteps");
            this.gbProcessingSteps.Controls.Add(this.cbInterlaced);
            this.gbProcessingSteps.Controls.Add(this.lblRejectConfidenceUnit);
            this.gbProcessingSteps.Controls.Add(this.lblDetectPlatesUnit);
            this.gbProcessingSteps.Controls.Add(this.nudRejectConfidence);
            this.gbProcessingSteps.Controls.Add(this.cbRejectConfidence);
            this.gbProcessingSteps.Controls.Add(this.nudMaxPlates);
            this.gbProcessingSteps.Controls.Add(this.cbMaxPlates);
            this.gbProcessingSteps.Name = "gbProcessingSteps";
            this.gbProcessingSteps.TabStop = false;
            // 
            // cbInterlaced
            // 
            resources.ApplyResources(this.cbInterlaced, "cbInterlaced");
            this.cbInterlaced.Name = "cbInterlaced";
            this.cbInterlaced.UseVisualStyleBackColor = true;
            this.cbInterlaced.CheckedChanged += new System.EventHandler(this.CheckedChanged);
            // 
            // lblRejectConfidenceUnit
            // 
            resources.ApplyResources(this.lblRejectConfidenceUnit, "lblRejectConfidenceUnit");
            this.lblRejectConfidenceUnit.Name = "lblRejectConfidenceUnit";
            // 
            // lblDetectPlatesUnit
            // 
            resources.ApplyResources(this.lblDetectPlatesUnit, "lblDetectPlatesUnit");
            this.lblDetectPlatesUnit.Name = "lblDetectPlatesUnit";
            // 
            // nudRejectConfidence
            // 
            this.nudRejectConfidence.DecimalPlaces = 1;
            resources.ApplyResources(this.nudRejectConfidence, "nudRejectConfidence");
            this.nudRejectConfidence.Name = "nudRejectConfidence";
            this.nudRejectConfidence.ValueChanged += new System.EventHandler(this.OnUserChange);
            // 
            // cbRejectConfidence
            // 
            resources.ApplyResources(this.cbRejectConfidence, "cbRejectConfidence");
            this.cbRejectConfidence.Name = "cbRejectConfidence";
            this.cbRejectConfidence.UseVisualStyleBackColor = true;
            this.cbRejectConfidence.CheckedChanged += new System.EventHandler(this.CheckedChanged);
            // 
            // nudMaxPlates
            // 
            resources.ApplyResources(this.nudMaxPlates, "nudMaxPlates");
            this.nudMaxPlates.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudMaxPlates.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudMaxPlates.Name = "nudMaxPlates";
            this.nudMaxPlates.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudMaxPlates.ValueChanged += new System.EventHandler(this.OnUserChange);
            // 
            // cbMaxPlates
            // 
            resources.ApplyResources(this.cbMaxPlates, "cbMaxPlates");
            this.cbMaxPlates.Name = "cbMaxPlates";
            this.cbMaxPlates.UseVisualStyleBackColor = true;
            this.cbMaxPlates.CheckedChanged += new System.EventHandler(this.CheckedChanged);
            // 
            // gbNote
            // 
            resources.ApplyResources(this.gbNote, "gbNote");
            this.gbNote.Controls.Add(this.lblNote);
            this.gbNote.Name = "gbNote";
            this.gbNote.TabStop = false;
            // 
            // lblNote
            // 
            resources.ApplyResources(this.lblNote, "lblNote");
            this.lblNote.Name = "lblNote";
            // 
            // gbFrameRate
            // 
            resources.ApplyResources(this.gbFrameRate, "gbFrameRate");
            this.gbFrameRate.Controls.Add(this.lblFrameRateUnit);
            this.gbFrameRate.Controls.Add(this.nudFrameRate);
            this.gbFrameRate.Controls.Add(this.cbFrameRate);
            this.gbFrameRate.Name = "gbFrameRate";
            this.gbFrameRate.TabStop = false;
            // 
            // lblFrameRateUnit
            // 
            resources.ApplyResources(this.lblFrameRateUnit, "lblFrameRateUnit");
            this.lblFrameRateUnit.Name = "lblFrameRateUnit";
            // 
            // nudFrameRate
            // 
            this.nudFrameRate.DecimalPlaces = 1;
            this.nudFrameRate.Increment = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            resources.ApplyResources(this.nudFrameRate, "nudFrameRate");
            this.nudFrameRate.Maximum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.nudFrameRate.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudFrameRate.Name = "nudFrameRate";
            this.nudFrameRate.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.nudFrameRate.ValueChanged += new System.EventHandler(this.OnUserChange);
            // 
            // cbFrameRate
            // 
            resources.ApplyResources(this.cbFrameRate, "cbFrameRate");
            this.cbFrameRate.Name = "cbFrameRate";
            this.cbFrameRate.UseVisualStyleBackColor = true;
            this.cbFrameRate.CheckedChanged += new System.EventHandler(this.CheckedChanged);
            // 
            // StopCriterionTab
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbFrameRate);
            this.Controls.Add(this.gbStoppingCriteria);
            this.Controls.Add(this.gbProcessingSteps);
            this.Controls.Add(this.gbNote);
            this.Name = "StopCriterionTab";
            this.gbStoppingCriteria.ResumeLayout(false);
            this.gbStoppingCriteria.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudTimeLimit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMinConfidence)).EndInit();
            this.gbProcessingSteps.ResumeLayout(false);
            this.gbProcessingSteps.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudRejectConfidence)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMaxPlates)).EndInit();
            this.gbNote.ResumeLayout(false);
            this.gbFrameRate.ResumeLayout(false);
            this.gbFrameRate.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudFrameRate)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox gbStoppingCriteria;
        private System.Windows.Forms.Label lblTimeLimitUnit;
        private System.Windows.Forms.GroupBox gbNote;
        private System.Windows.Forms.GroupBox gbProcessingSteps;
        private System.Windows.Forms.Label lblNote;
        private System.Windows.Forms.Label lblRejectConfidenceUnit;
        private System.Windows.Forms.NumericUpDown nudMinConfidence;
        private System.Windows.Forms.NumericUpDown nudTimeLimit;
        private System.Windows.Forms.NumericUpDown nudMaxPlates;
        private System.Windows.Forms.NumericUpDown nudRejectConfidence;
        private System.Windows.Forms.Label lblDetectPlatesUnit;
        private System.Windows.Forms.CheckBox cbMinConfidence;
        private System.Windows.Forms.CheckBox cbTimeLimit;
        private System.Windows.Forms.CheckBox cbRejectConfidence;
        private System.Windows.Forms.CheckBox cbMaxPlates;
        private System.Windows.Forms.Label lblMinConfidenceUnit;
        private System.Windows.Forms.GroupBox gbFrameRate;
        private System.Windows.Forms.Label lblFrameRateUnit;
        private System.Windows.Forms.NumericUpDown nudFrameRate;
        private System.Windows.Forms.CheckBox cbFrameRate;
        private System.Windows.Forms.CheckBox cbInterlaced;
    }
}
