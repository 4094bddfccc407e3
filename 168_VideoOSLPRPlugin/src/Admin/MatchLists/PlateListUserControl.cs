/*
 * A WinForms control that hosts a WPF PlateListManagementUserControl inside its element host and
 * forwards DisplayName, ClearContent, FillContent and UpdateItem to it. The WPF control starts
 * hidden and cleared, and FillContent makes it visible. Changes the WPF control reports are raised
 * again as this control's ConfigurationChangedByUser, with this control as sender.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using VideoOS.LPR.Plugin.Admin.MatchLists;
using VideoOS.LPR.Plugin.Background;
using VideoOS.Platform;

namespace VideoOS.LPR.Plugin.Admin.MatchLists
{
    public partial class PlateListUserControl : UserControl
    {
        #region Member Variables

        private readonly PlateListManagementUserControl _wpfUserControl;

        #endregion

        #region Constructors

        public PlateListUserControl(LicensePlateListManager licensePlateListManager)
        {
            InitializeComponent();

            _wpfUserControl = new PlateListManagementUserControl(licensePlateListManager);
            // Starts hidden, so nothing shows until FillContent sets Visible; ClearContent does
            // not hide it again.
            _wpfUserControl.Visibility = System.Windows.Visibility.Hidden;
            _wpfUserControl.ConfigurationChangedByUser += _detailUserControl_ConfigurationChangedByUser;

            _elementHost.Child = _wpfUserControl;

            // Called after the child is attached so the hosted control starts from an empty state.
            _wpfUserControl.ClearContent();
        }

        #endregion

        #region Accessors

        internal string DisplayName
        {
            get { return _wpfUserControl.DisplayName; }
            set { _wpfUserControl.DisplayName = value; }
        }

        #endregion

        #region Methods

        internal void ClearContent()
        {
            _wpfUserControl.ClearContent();
        }

        internal void FillContent(Item item)
        {
            _wpfUserControl.Visibility = System.Windows.Visibility.Visible;
            _wpfUserControl.FillContent(item);
        }

        internal void UpdateItem(Item currentItem)
        {
            _wpfUserControl.UpdateItem(currentItem);
        }

        private void _detailUserControl_ConfigurationChangedByUser(object sender, System.EventArgs e)
        {
            // The delegate is initialized to a no-op lambda, so invoking it needs no null check
            // unless it is later set to null.
            ConfigurationChangedByUser(this, e);
        }        

        #endregion
    }
}
