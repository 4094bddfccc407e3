using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace VideoOS.Administration.AddIn.RecorderAddIn.EditHardware
{
    public partial class DialogUserOperationConfirm : Form
    {
        public DialogUserOperationConfirm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Run inside EditHardwareWaitForm when the user confirms.
        /// </summary>
        public Action ActionOnConfirm { get; set; }
        /// <summary>
        /// Button Confirm Text to be set by user before opening the dialog
        /// </summary>
        public string ConfirmButtonText { get; set; }
        /// <summary>
        /// Confirmation message text to be set by user before opening the dialog
        /// </summary>
        public string ConfirmationMessage { get; set; }
        
        /// <summary>
        /// The texts are copied only on Load, so they must be set before the dialog is shown. Later
        /// changes are not displayed.
        /// </summary>
        private void DialogUserOperationConfirm_Load(object sender, EventArgs e)
        {
            lblWarningMessage.Text = ConfirmationMessage;
            btnConfirm.Text = ConfirmButtonText;
        }

        private void tableLayoutPanelWarning_CellPaint(object sender, TableLayoutCellPaintEventArgs e)
        {
            // Draw a border line on the top of the second row of the tableLayoutPanelWarning to seperate the warning message from the rest of the Form
            if (e.Row == 1)
            {
                e.Graphics.DrawLine(Pens.Gray, e.CellBounds.Location, new Point(e.CellBounds.Right, e.CellBounds.Top));
            }
        }

        /// <summary>
        /// The wait form is shown modally, so this dialog closes only after the wait form has
        /// closed: with Abort when the action threw, otherwise with OK.
        /// </summary>
        private void btnConfirm_Click(object sender, EventArgs e)
        {
            using (EditHardwareWaitForm edtWaitForm = new EditHardwareWaitForm(ActionOnConfirm))
            {
                edtWaitForm.HeaderText = EditHardwareResources.WaitDialogHeaderProcessing;
                DialogResult = edtWaitForm.ShowDialog(this) == DialogResult.Abort ? DialogResult.Abort : DialogResult.OK;
                Close();
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
