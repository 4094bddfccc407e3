using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Administration.Controls
{
    partial class DailyControl
    {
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
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DailyControl));
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            this.lblDays = new Infragistics.Win.Misc.UltraLabel();
            this.daysNumber = new System.Windows.Forms.NumericUpDown();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            ((System.ComponentModel.ISupportInitialize)(this.daysNumber)).BeginInit();
            this.SuspendLayout();
            // 
            // lblDays
            // 
            resources.ApplyResources(appearance1, "appearance1");
            appearance1.ForceApplyResources = "";
            this.lblDays.Appearance = appearance1;
            resources.ApplyResources(this.lblDays, "lblDays");
            this.lblDays.Name = "lblDays";
            // 
            // daysNumber
            // 
            resources.ApplyResources(this.daysNumber, "daysNumber");
            this.daysNumber.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.daysNumber.Name = "daysNumber";
            this.daysNumber.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.daysNumber.ValueChanged += new System.EventHandler(this.OnDaysNumberValueChanged);
            // 
            // ultraLabel1
            // 
            resources.ApplyResources(appearance2, "appearance2");
            resources.ApplyResources(appearance2.FontData, "appearance2.FontData");
            appearance2.ForceApplyResources = "FontData|";
            this.ultraLabel1.Appearance = appearance2;
            resources.ApplyResources(this.ultraLabel1, "ultraLabel1");
            this.ultraLabel1.Name = "ultraLabel1";
            // 
            // DailyControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ultraLabel1);
            this.Controls.Add(this.daysNumber);
            this.Controls.Add(this.lblDays);
            this.Name = "DailyControl";
            ((System.ComponentModel.ISupportInitialize)(this.daysNumber)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Infragistics.Win.Misc.UltraLabel lblDays;
        private System.Windows.Forms.NumericUpDown daysNumber;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
    }
}
