using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Administration.Controls
{
    partial class MonthlyControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MonthlyControl));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            this.rbDay = new System.Windows.Forms.RadioButton();
            this.rbThe = new System.Windows.Forms.RadioButton();
            this.daysNumber = new System.Windows.Forms.NumericUpDown();
            this.monthsNumber = new System.Windows.Forms.NumericUpDown();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            this.cbRelative = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.cbRelativeDay = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
            this.monthsNumber2 = new System.Windows.Forms.NumericUpDown();
            this.ultraLabel4 = new Infragistics.Win.Misc.UltraLabel();
            ((System.ComponentModel.ISupportInitialize)(this.daysNumber)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.monthsNumber)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbRelative)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbRelativeDay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.monthsNumber2)).BeginInit();
            this.SuspendLayout();
            // 
            // RbDay
            // 
            this.rbDay.Checked = true;
            resources.ApplyResources(this.rbDay, "rbDay");
            this.rbDay.Name = "rbDay";
            this.rbDay.TabStop = true;
            this.rbDay.UseVisualStyleBackColor = true;
            this.rbDay.CheckedChanged += new System.EventHandler(this.rbDay_CheckedChanged);
            // 
            // rbThe
            // 
            resources.ApplyResources(this.rbThe, "rbThe");
            this.rbThe.Name = "rbThe";
            this.rbThe.TabStop = true;
            this.rbThe.UseVisualStyleBackColor = true;
            // 
            // daysNumber
            // 
            resources.ApplyResources(this.daysNumber, "daysNumber");
            this.daysNumber.Maximum = new decimal(new int[] {
            31,
            0,
            0,
            0});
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
            this.daysNumber.ValueChanged += new System.EventHandler(this.OnMonthChanged);
            // 
            // monthsNumber
            // 
            resources.ApplyResources(this.monthsNumber, "monthsNumber");
            this.monthsNumber.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.monthsNumber.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.monthsNumber.Name = "monthsNumber";
            this.monthsNumber.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.monthsNumber.ValueChanged += new System.EventHandler(this.OnMonthChanged);
            // 
            // ultraLabel1
            // 
            resources.ApplyResources(appearance1, "appearance1");
            resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
            appearance1.ForceApplyResources = "FontData|";
            this.ultraLabel1.Appearance = appearance1;
            resources.ApplyResources(this.ultraLabel1, "ultraLabel1");
            this.ultraLabel1.Name = "ultraLabel1";
            // 
            // ultraLabel2
            // 
            resources.ApplyResources(appearance2, "appearance2");
            appearance2.ForceApplyResources = "";
            this.ultraLabel2.Appearance = appearance2;
            resources.ApplyResources(this.ultraLabel2, "ultraLabel2");
            this.ultraLabel2.Name = "ultraLabel2";
            // 
            // cbRelative
            // 
            this.cbRelative.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            resources.ApplyResources(this.cbRelative, "cbRelative");
            this.cbRelative.Name = "cbRelative";
            this.cbRelative.ValueChanged += new System.EventHandler(this.OnMonthChanged);
            // 
            // cbRelativeDay
            // 
            this.cbRelativeDay.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            resources.ApplyResources(this.cbRelativeDay, "cbRelativeDay");
            this.cbRelativeDay.Name = "cbRelativeDay";
            this.cbRelativeDay.ValueChanged += new System.EventHandler(this.OnMonthChanged);
            // 
            // ultraLabel3
            // 
            resources.ApplyResources(appearance3, "appearance3");
            resources.ApplyResources(appearance3.FontData, "appearance3.FontData");
            appearance3.ForceApplyResources = "FontData|";
            this.ultraLabel3.Appearance = appearance3;
            resources.ApplyResources(this.ultraLabel3, "ultraLabel3");
            this.ultraLabel3.Name = "ultraLabel3";
            // 
            // monthsNumber2
            // 
            resources.ApplyResources(this.monthsNumber2, "monthsNumber2");
            this.monthsNumber2.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.monthsNumber2.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.monthsNumber2.Name = "monthsNumber2";
            this.monthsNumber2.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.monthsNumber2.ValueChanged += new System.EventHandler(this.OnMonthChanged);
            // 
            // ultraLabel4
            // 
            resources.ApplyResources(appearance4, "appearance4");
            resources.ApplyResources(appearance4.FontData, "appearance4.FontData");
            appearance4.ForceApplyResources = "|FontData";
            this.ultraLabel4.Appearance = appearance4;
            resources.ApplyResources(this.ultraLabel4, "ultraLabel4");
            this.ultraLabel4.Name = "ultraLabel4";
            // 
            // MonthlyControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ultraLabel4);
            this.Controls.Add(this.monthsNumber2);
            this.Controls.Add(this.ultraLabel3);
            this.Controls.Add(this.cbRelativeDay);
            this.Controls.Add(this.cbRelative);
            this.Controls.Add(this.ultraLabel2);
            this.Controls.Add(this.ultraLabel1);
            this.Controls.Add(this.monthsNumber);
            this.Controls.Add(this.daysNumber);
            this.Controls.Add(this.rbThe);
            this.Controls.Add(this.rbDay);
            this.Name = "MonthlyControl";
            ((System.ComponentModel.ISupportInitialize)(this.daysNumber)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.monthsNumber)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbRelative)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbRelativeDay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.monthsNumber2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.RadioButton rbDay;
        private System.Windows.Forms.RadioButton rbThe;
        private System.Windows.Forms.NumericUpDown daysNumber;
        private System.Windows.Forms.NumericUpDown monthsNumber;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private Infragistics.Win.Misc.UltraLabel ultraLabel2;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cbRelative;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cbRelativeDay;
        private Infragistics.Win.Misc.UltraLabel ultraLabel3;
        private System.Windows.Forms.NumericUpDown monthsNumber2;
        private Infragistics.Win.Misc.UltraLabel ultraLabel4;
    }
}
