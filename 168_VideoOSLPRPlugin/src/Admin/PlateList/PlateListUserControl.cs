/*
 * Hosts a WPF plate-list management control inside a Windows Forms UserControl. The constructor
 * builds the WPF control from the given LicensePlateListManager, places it in the element host and
 * re-raises its ConfigurationChangedByUser event as this control's own. The other members pass
 * calls straight through to the WPF control.
 */
using VideoOS.LPR.Plugin.WebService;
using VideoOS.Platform;
using System;
using System.Windows;
using System.Windows.Forms;

namespace VideoOS.LPR.Plugin.Admin.PlateList
{
    /// <summary>
    /// The console (System.Windows.Forms.UserControl) which is to be shown by the VideoOS admin client when
    /// e.g. the user selects a LPR Server
    /// </summary>
    public partial class PlateListUserControl : UserControl
    {
        /// <summary>
        /// Constructs a PlateListUserControl.
        /// </summary>
        public PlateListUserControl(LicensePlateListManager licensePlateListManager)
        {
            // Must run first because it creates _elementHost, which receives the WPF control
            // below.
            InitializeComponent();
            
            _wpfUserControl = new PlateListManagementUserControl(licensePlateListManager);
            _wpfUserControl.ConfigurationChangedByUser += _detailUserControl_ConfigurationChangedByUser;
            _elementHost.Child = _wpfUserControl;
        }

        internal string DisplayName
        {
            get { return _wpfUserControl.DisplayName; }
            set { _wpfUserControl.DisplayName = value; }
        }


        internal void ClearContent()
        {
            _wpfUserControl.ClearContent();
        }

        internal void FillContent(Item item)
        {
            _wpfUserControl.FillContent(item);
        }

        internal void UpdateItem(Item currentItem)
        {
            _wpfUserControl.UpdateItem(currentItem);
        }

        /// <summary>
        /// Starts as an empty delegate, so the forwarder can invoke it with no subscribers and no
        /// null check.
        /// </summary>
        internal EventHandler ConfigurationChangedByUser = delegate { };

        void _detailUserControl_ConfigurationChangedByUser(object sender, EventArgs e)
        {
            // Re-raises with this Forms control as sender instead of the WPF control.
            ConfigurationChangedByUser(this, e);
        }


    }
}
