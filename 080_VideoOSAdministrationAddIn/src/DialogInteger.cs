/*
 * Lets a rule edit an integer that is stored as an invariant-culture string. PickerInteger opens
 * DialogInteger and copies its caption, bounds and texts into it. It seeds the editor from the
 * stored string shifted by offset, and converts the value back only when OK is pressed.
 * DialogInteger wraps a numeric editor whose bounds are the Min and Max properties, and builds its
 * range label on Load from those bounds and RangeDescription.
 */
namespace VideoOS.Administration.AddIn
{
    using Infragistics.Win.Misc;
    using Infragistics.Win.UltraWinEditors;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Windows.Forms;
    using VideoOS.Administration.AddIn.Properties;
    using VideoOS.Common.Controls;
    using VideoOS.Common.Integration.Rule;

    public class PickerInteger : IPicker
    {
        private int min;
        private int max;
        /// <summary>
        /// Added to the stored number for display and subtracted on the way back. For example, with
        /// offset 1, stored "0" shows as 1, and choosing 5 stores "4".
        /// </summary>
        private int offset;
        private string caption;

        private string description;
        private string rangeDescription;

        public PickerInteger(string caption, int min, int max, int offset)
        {
            this.min = min;
            this.max = max;
            this.caption = caption;
            this.offset = offset;
        }

        public PickerInteger(string caption, int min, int max, int offset, string description, string rangeDescription)
            : this(caption, min, max, offset)
        {
            this.description = description;
            this.rangeDescription = rangeDescription;
        }

        /// <summary>
        /// On Cancel, or any result other than OK, the incoming selection is returned unchanged.
        /// </summary>
        public string GetChoice(string selection)
        {
            using (DialogInteger dlg = new DialogInteger())
            {
                dlg.Text = caption;

                // Bounds and texts must be set before ShowDialog, because the Load handler reads
                // Min, Max and RangeDescription to build the range label.
                dlg.Min = this.min;
                dlg.Max = this.max;

                dlg.Description = description;
                dlg.RangeDescription = rangeDescription;

                if (!String.IsNullOrEmpty(selection))
                {
                    dlg.Value = Convert.ToInt32(selection, CultureInfo.InvariantCulture) + offset;
                }
                else
                {
                    // With no stored value, the editor starts at min, and the offset is not
                    // applied.
                    dlg.Value = this.min;
                }

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // Undoes the display shift before storing the value, using the invariant
                    // culture so the stored string does not depend on the user's locale.
                    selection = Convert.ToString(dlg.Value - offset, CultureInfo.InvariantCulture);
                }
            }
            return selection;
        }

        /// <summary>
        /// Applies the same offset shift as GetChoice, but parses and formats with the current
        /// culture, because the result is only shown.
        /// </summary>
        public string GetDisplayString(string selection)
        {
            return Convert.ToString(Convert.ToInt32(selection, CultureInfo.CurrentCulture) + offset, CultureInfo.CurrentCulture);
        }

        public bool ValidateSelectionExists(string selection)
        {
            return true; // No validation yet
        }
    }

    public class DialogInteger : HelpForm
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private UltraButton btnOk;
        private UltraButton btnCancel;
        private UltraNumericEditor udNumber;

        /// <summary>
        /// Kept in a field rather than in a label, because it is only merged into the lblRange text
        /// when the form loads.
        /// </summary>
        private string _rangeDescription = string.Empty;
        private UltraLabel lblDescription;
        private UltraLabel lblRange;

        public DialogInteger()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        public new int Value
        {
            get {return (int)udNumber.Value; }
            set {udNumber.Value = value;}
        }

        public int Min
        {
            get {return (int)udNumber.MinValue; }
            set {udNumber.MinValue = value;}
        }

        public int Max
        {
            get {return (int)udNumber.MaxValue; }
            set {udNumber.MaxValue = value;}
        }

        public string Description
        {
            get {return lblDescription.Text; }
            set {lblDescription.Text = value;}
        }

        public string RangeDescription
        {
            get { return _rangeDescription; }
            set { _rangeDescription = value; }
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if( components != null)
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void DialogInteger_Load(object sender, EventArgs e)
        {
            // The format arguments are Min as {0}, Max as {1} and the range description as {2},
            // each rendered in the current culture.
            lblRange.Text = 
                String.Format(CultureInfo.CurrentCulture,
                    Forms.PickerIntegerRangeInfo,
                    Convert.ToString(Min, NumberFormatInfo.CurrentInfo),
                    Convert.ToString(Max, NumberFormatInfo.CurrentInfo),
                    _rangeDescription);
        }

        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = 
                new System.ComponentModel.ComponentResourceManager(
                typeof(DialogInteger));
            this.btnOk = new Infragistics.Win.Misc.UltraButton();
            this.btnCancel = new Infragistics.Win.Misc.UltraButton();
            this.udNumber = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblDescription = new Infragistics.Win.Misc.UltraLabel();
            this.lblRange = new Infragistics.Win.Misc.UltraLabel();
            ((System.ComponentModel.ISupportInitialize)(this.udNumber)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            // 
            // udNumber
            // 
            resources.ApplyResources(this.udNumber, "udNumber");
            this.udNumber.MaskDisplayMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.Raw;
            this.udNumber.MaskInput = "nnnnnnnnn";
            this.udNumber.Name = "udNumber";
            this.udNumber.PromptChar = ' ';
            this.udNumber.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnMouseEnter;
            this.udNumber.ValidationError += new Infragistics.Win.UltraWinEditors.UltraNumericEditorBase.ValidationErrorEventHandler(this.udNumber_ValidationError);
            // 
            // lblDescription
            // 
            resources.ApplyResources(this.lblDescription, "lblDescription");
            this.lblDescription.Name = "lblDescription";
            // 
            // lblRange
            // 
            resources.ApplyResources(this.lblRange, "lblRange");
            this.lblRange.Name = "lblRange";
            // 
            // DialogInteger
            // 
            resources.ApplyResources(this, "$this");
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.lblRange);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.udNumber);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DialogInteger";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.DialogInteger_Load);
            ((System.ComponentModel.ISupportInitialize)(this.udNumber)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// When the editor rejects input, its value is reset to the last valid value and focus is
        /// allowed to leave, instead of staying in the editor.
        /// </summary>
        private void udNumber_ValidationError(object sender, ValidationErrorEventArgs e)
        {
            udNumber.Value = e.LastValidValue;
            e.RetainFocus = false;
        }
    }
}
