/*
 * Asks for a single frame rate in a numeric spin box with two decimal places, read and written as
 * a double through Framerate. Callers can change the range with FramerateMin and FramerateMax.
 * InitializeComponent sets the upper limit to 10000 (0x2710). On each key release, the handler
 * clamps values above 1000 to whatever Maximum is at that moment.
 */
namespace VideoOS.Administration.AddIn
{
    using Infragistics.Win;
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Forms;
    using VideoOS.Common.Controls;

    public class DialogFramerate : HelpForm
    {
        /// <summary>
        /// True while the KeyUp handler is writing Value, so a nested call to the handler does
        /// nothing.
        /// </summary>
        private bool ValueChanging;
        private IContainer components;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private Infragistics.Win.Misc.UltraButton btnCancel;
        private Infragistics.Win.Misc.UltraButton btnOk;
        private NumericUpDown udFramerate;

        public DialogFramerate()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            ComponentResourceManager manager = new ComponentResourceManager(typeof(DialogFramerate));
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.btnCancel = new Infragistics.Win.Misc.UltraButton();
            this.btnOk = new Infragistics.Win.Misc.UltraButton();
            this.udFramerate = new NumericUpDown();
            this.udFramerate.BeginInit();
            base.SuspendLayout();
            manager.ApplyResources(this.ultraLabel1, "ultraLabel1");
            this.ultraLabel1.Name = "ultraLabel1";
            this.btnCancel.DialogResult = DialogResult.Cancel;
            manager.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnOk.DialogResult = DialogResult.OK;
            manager.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.udFramerate.DecimalPlaces = 2;
            manager.ApplyResources(this.udFramerate, "udFramerate");
            this.udFramerate.Maximum = new decimal(new int[] { 0x2710, 0, 0, 0 });
            this.udFramerate.Name = "udFramerate";
            this.udFramerate.ValueChanged += new EventHandler(this.udFramerate_ValueChanged);
            this.udFramerate.KeyUp += new KeyEventHandler(this.udFramerate_KeyUp);
            base.AcceptButton = this.btnOk;
            manager.ApplyResources(this, "$this");
            base.CancelButton = this.btnCancel;
            base.Controls.Add(this.udFramerate);
            base.Controls.Add(this.ultraLabel1);
            base.Controls.Add(this.btnCancel);
            base.Controls.Add(this.btnOk);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "DialogFramerate";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            this.udFramerate.EndInit();
            base.ResumeLayout(false);
        }

        private void udFramerate_KeyUp(object sender, KeyEventArgs e)
        {
            if (!this.ValueChanging)
            {
                this.ValueChanging = true;
                // For example, with the default Maximum of 10000, a typed 5000 becomes 10000. If a
                // caller has set FramerateMax to 30, a typed 5000 becomes 30.
                if (this.udFramerate.Value > 1000M)
                {
                    this.udFramerate.Value = this.udFramerate.Maximum;
                }
                else
                {
                    // Values at or below 1000 are assigned back unchanged.
                    this.udFramerate.Value = this.udFramerate.Value;
                }
                this.ValueChanging = false;
            }
        }

        private void udFramerate_ValueChanged(object sender, EventArgs e)
        {
        }

        public double Framerate
        {
            get
            {
                return (double) this.udFramerate.Value;
            }
            set
            {
                // A value outside Minimum..Maximum makes NumericUpDown throw
                // ArgumentOutOfRangeException, so set FramerateMin and FramerateMax before
                // Framerate.
                this.udFramerate.Value = (decimal) value;
            }
        }

        public double FramerateMax
        {
            get
            {
                return (double) this.udFramerate.Maximum;
            }
            set
            {
                this.udFramerate.Maximum = (decimal) value;
            }
        }

        public double FramerateMin
        {
            get
            {
                return (double) this.udFramerate.Minimum;
            }
            set
            {
                this.udFramerate.Minimum = (decimal) value;
            }
        }
    }
}
