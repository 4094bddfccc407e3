/*
 * Asks for a page number and accepts it only if it parses as an integer from 1 to the total given
 * to the constructor. A caller can preset PageNumber before showing the dialog. On load that value
 * is placed in the text box and selected, and on OK the parsed value is written back so the caller
 * can read PageNumber after an OK result.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Forms;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Administration.AddIn.Properties;

namespace VideoOS.Administration.AddIn
{
    public partial class DialogGotoPage : HelpForm
    {
        int _totalPages;

        public int PageNumber { get { return _pageNumber; } set { _pageNumber = value; } }
        int _pageNumber = 1;

        public DialogGotoPage(int totalPages)
        {
            InitializeComponent();
            _totalPages = totalPages;
        }

        private void DialogGotoPage_Load(object sender, EventArgs e)
        {
            // Int32.MaxValue stands for an unknown total: the label shows "?" and the range check
            // in btnOK_Click then accepts any positive number.
            if (_totalPages == Int32.MaxValue)
            {
                this.lblPageNumber.Text = String.Format(CultureInfo.InvariantCulture, Forms.SelectPageNumber, "?");
            }
            else
            {
                this.lblPageNumber.Text = String.Format(CultureInfo.InvariantCulture, Forms.SelectPageNumber, _totalPages);
            }
            txtPageNumber.Text = PageNumber.ToString(CultureInfo.InvariantCulture);
            this.txtPageNumber.SelectAll();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            bool isInvalidPage = true;
            // The parse writes straight into the backing field, so PageNumber changes even when
            // the entry is rejected, becoming 0 if the text is not a number.
            if (Int32.TryParse(txtPageNumber.Text, out _pageNumber))
            {
                if (_pageNumber >= 1 && _pageNumber <= _totalPages)
                {
                    isInvalidPage = false;
                }
            }
            if (isInvalidPage)
            {
                // btnOK carries DialogResult.OK, so resetting it to None keeps the dialog open for
                // another try; for example "7" with 5 total pages lands here.
                DialogResult = DialogResult.None;
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, new Exception(String.Format(CultureInfo.InvariantCulture, Forms.InvalidPageNumber, _totalPages)), this);
                this.txtPageNumber.SelectAll();
            }
        }
    }
}
