/*
 * Edits one matrix view's name, description, address, port and password, and saves them into the
 * offline configuration's MatrixViews collection. SetMatrixView loads a view, or null, which
 * disables and clears every box, with change events suppressed. After that, user edits raise
 * DataChangedEvent and push a non-empty trimmed name straight into the view. ValidateAndSave
 * checks the name, address syntax, port range, host resolution and address uniqueness in that
 * order. It stops at the first failure, shows a message and focuses the offending box, and only
 * after all checks pass does it call PopulateMatrix to copy the boxes into the view.
 */
using System;
using System.Windows.Forms;

using Infragistics.Win.UltraWinEditors;

using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Utilities.Network;

using VideoOS.Administration.Client;
using System.Globalization;

namespace VideoOS.Administration.AddIn
{
    public partial class UserControlMatrixInfo : UserControl
    {
        /// <summary>
        /// The view being edited; when null, ValidateAndSave returns true without saving.
        /// </summary>
        private MatrixView _matrixView;
        /// <summary>
        /// Set only while SetMatrixView fills the boxes, so programmatic loads neither rename the
        /// view nor raise DataChangedEvent.
        /// </summary>
        private bool _suppressUpdateEvent = false;
        public event EventHandler DataChangedEvent;

        public UserControlMatrixInfo()
        {
            InitializeComponent();
            // The group box caption from resources is used as a composite format string, with the
            // OEM matrix application name as its argument.
            MatrixGroupBox.Text = string.Format(CultureInfo.CurrentUICulture, MatrixGroupBox.Text, OemResources.Instance.Manager.MatrixApplicationName);
        }

        #region Internal implementation

        /// <summary>
        /// Shared by all five editors. Only the name is written back live: typing "  Wall 2 " sets
        /// Name to "Wall 2", while an empty or whitespace name leaves the old Name in place. The
        /// other fields reach the view only through PopulateMatrix.
        /// </summary>
        private void txt_ValueChanged(object sender, EventArgs e)
        {
            if (_matrixView != null && !_suppressUpdateEvent && (_matrixView.Name != txtName.Text.Trim() && txtName.Text.Trim().Length > 0))
            {
                _matrixView.Name = txtName.Text.Trim();
            }
            if (DataChangedEvent != null && !_suppressUpdateEvent)
            {
                DataChangedEvent(this, new EventArgs());
            }
        }

        public void SetMatrixView(MatrixView matrixView)
        {
            _suppressUpdateEvent = true;
            _matrixView = matrixView;
            if (matrixView == null)
            {
                txtName.Enabled = false;
                txtDescription.Enabled = false;
                txtAddress.Enabled = false;
                txtPort.Enabled = false;
                txtPassword.Enabled = false;

                txtName.Clear();
                txtDescription.Clear();
                txtAddress.Clear();
                txtPort.Clear();
                txtPassword.Clear();
            }
            else
            {
                txtName.Enabled = true;
                txtDescription.Enabled = true;
                txtAddress.Enabled = true;
                txtPort.Enabled = true;
                txtPassword.Enabled = true;

                txtName.Text = matrixView.Name;
                txtDescription.Text = matrixView.Description;
                txtAddress.Text = matrixView.Address;
                // The port is shown using the current culture, the same culture PopulateMatrix
                // uses to parse it back.
                txtPort.Text = matrixView.Port.ToString(CultureInfo.CurrentCulture);
                txtPassword.Text = matrixView.Password;
            }

            _suppressUpdateEvent = false;
        }

        /// <summary>
        /// Returns true when there is no view or the data was saved. Returns false after showing a
        /// message for any failed check, and also for any exception, which the outer catch reports
        /// as an error.
        /// </summary>
        internal bool ValidateAndSave()
        {
            try
            {
                Cursor = Cursors.WaitCursor;

                if (_matrixView == null)
                {
                    // We do not save null MatrixView
                    return true;
                }

                // IsNullOrEmpty, so a name made only of spaces passes this check.
                if (string.IsNullOrEmpty(txtName.Text))
                {
                    Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, string.Format(CultureInfo.CurrentCulture, AddInResources.MsgBoxMatrixEmptyName, OemResources.Instance.Manager.MatrixApplicationName), this);
                    txtName.Focus();
                    return false;
                }

                if (string.IsNullOrEmpty(txtAddress.Text))
                {
                    Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, string.Format(CultureInfo.CurrentCulture, AddInResources.MsgBoxMatrixEmptyAddress, OemResources.Instance.Manager.MatrixApplicationName), this);
                    txtAddress.Focus();
                    return false;
                }

                // Any result other than InvalidCharacter or InvalidAddress is treated as valid.
                switch (IPHelper.ValidateIPorHost(txtAddress.Text))
                {
                    case IPHelper.IPValidator.InvalidCharacter:
                        Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxMatrixInvalidCharacter, this);
                        txtAddress.Focus();
                        txtAddress.SelectAll();
                        return false;
                    case IPHelper.IPValidator.InvalidAddress:
                        Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxMatrixInvalidAddress, this);
                        txtAddress.Focus();
                        txtAddress.SelectAll();
                        return false;
                    case IPHelper.IPValidator.ipOK:
                    default:
                        // TryParse into ushort limits the port to 0–65535: "8080" passes, while
                        // "70000", "-1" or an empty box fail.
                        ushort port;
                        if (!UInt16.TryParse(txtPort.Text, out port))
                        {
                            Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxInvalidPort, this);
                            txtPort.Focus();
                            txtPort.SelectAll();
                            return false;
                        }
                        // Check if the same address exists in the list of Matrix Monitors, only if _matrixView is null (adding new monitor) or current viewer address or port is different from previously saved
                        UriBuilder uriBuilder = new UriBuilder(Uri.UriSchemeHttp, txtAddress.Text, port);
                        // Resolution and duplicate checks run only when the new http URI differs
                        // from the one built from the view's saved address and port, so saving an
                        // unchanged address skips the DNS lookup.
                        Uri uri = uriBuilder.Uri;
                        if (_matrixView == null || UriHandler.CreateHttpUri(_matrixView.Address, _matrixView.Port) != uri)
                        {
                            // First find out if we can resolve host entry - throws exception from where we update error description
                            try
                            {
                                // Only the SocketException from an unresolvable host is reported
                                // here, with the address in the message; the lookup result itself
                                // is not used.
                                IPHelper.DnsGetHostEntry(txtAddress.Text);
                            }
                            catch (System.Net.Sockets.SocketException ex)
                            {
                                Cursor = Cursors.Default;
                                string description = string.Format(CultureInfo.CurrentCulture, AddInResources.MsgBoxInvalidAddressNetwork, txtAddress.Text);
                                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, new Exception(description, ex), this);
                                return false;
                            }

                            // Any stored view with the same http URI blocks the save. An entry
                            // whose comparison throws SocketException is skipped so that it does
                            // not stop the scan.
                            foreach(MatrixView matrix in StaticApp.App.ServerManager.OfflineConfigurationManager.MatrixViews.Values)
                            {
                                try
                                {
                                    if (UriHandler.CreateHttpUri(matrix.Address, matrix.Port).Equals(uri))
                                    {
                                        Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, string.Format(CultureInfo.CurrentCulture, AddInResources.MsgBoxMatrixAlreadyExists, OemResources.Instance.Manager.MatrixApplicationName), this);
                                        txtAddress.Focus();
                                        txtAddress.SelectAll();
                                        return false;
                                    }
                                }
                                catch (System.Net.Sockets.SocketException)
                                {
                                    // No actions here; otherwise some configurations are not listed in Matrix dashboard at all - FB 29316
                                }
                            }
                        }

                        // Now we populate Matrix, which allows for duplicate names
                        PopulateMatrix();
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any other exception from the checks or from PopulateMatrix is shown as an error
                // and reported as failure.
                Cursor = Cursors.Default;
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ex, this);
                return false;
            }
            finally
            {
                // Restores the cursor on every path, including the early returns inside the try.
                Cursor = Cursors.Default;
            }

            return true;
        }

        /// <summary>
        /// Copies the boxes into the edited view. When there is no view, it instead adds a new one
        /// under a fresh Guid with an empty description and keeps that as the edited view.
        /// </summary>
        private void PopulateMatrix()
        {
            if (_matrixView == null)
            {
                Guid matrixViewId = Guid.NewGuid();
                _matrixView = StaticApp.App.ServerManager.OfflineConfigurationManager.MatrixViews.Add(matrixViewId, txtName.Text, string.Empty, txtAddress.Text, Convert.ToInt32(txtPort.Text, CultureInfo.CurrentCulture), txtPassword.Text);
            }
            else
            {
                // Existing views get every field trimmed, and the port is parsed with the current
                // culture; ValidateAndSave has already checked the port text with its ushort
                // parse.
                _matrixView.Name = txtName.Text.Trim();
                _matrixView.Description = txtDescription.Text.Trim();
                _matrixView.Address = txtAddress.Text.Trim();
                _matrixView.Port = Convert.ToInt32(txtPort.Text.Trim(), CultureInfo.CurrentCulture);
                _matrixView.Password = txtPassword.Text.Trim();
            }
        }

        #endregion
    }
}
