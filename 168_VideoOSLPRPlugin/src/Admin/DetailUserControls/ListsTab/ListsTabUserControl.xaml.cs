/*
 * Lets the user pick the match lists of one LPR camera. Init hands the camera's current list ids
 * to the selection control, and user changes are passed on as ConfigurationChangedByUser.
 * ApplyConfigurationToLprCameraItem copies the selection back into the camera's configuration.
 * Close returns the selection control's state so that a later Init can restore it.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using VideoOS.LPR.Common.Config;
using VideoOS.LPR.Common.WCF.Client;

namespace VideoOS.LPR.Plugin.Admin.DetailUserControls.ListsTab
{
    /// <summary>
    /// The match lists tab of an LPR camera: the lists that its recognitions are matched against.
    /// </summary>
    public partial class ListsTabUserControl : IDetailUserControl
    {
        private VideoSourceItem _videoSourceItem;
        /// <summary>
        /// The empty delegate lets the event be raised without a null check.
        /// </summary>
        public event EventHandler ConfigurationChangedByUser = (param0, param1) => { };
        public event EventHandler ForceSaveConfiguration = (param0, param1) => { };

        public ListsTabUserControl()
        {
            InitializeComponent();
        }

        #region IDetailUserControl
        public UserControl WpfUserControl { get { return this; } }
        public bool ConfigurationChangesPending { get; set; }

        public void Init(PluginCommandClientWrapper pluginCommandClientWrapper, VideoSourceItem videoSourceItem, LicenseHandler licenseHandler, object state)
        {
            if (videoSourceItem == null)
                throw new ArgumentNullException("videoSourceItem");

            _videoSourceItem = videoSourceItem;
            _selectListsUserControl.Init();
            // The ids are copied into a new collection, so the selection control never holds the
            // configuration's own array.
            _selectListsUserControl.Show(new Collection<Guid>(_videoSourceItem.Config.LicensePlateLists.ToList()), state);
        }

        public object Close()
        {
            var state = _selectListsUserControl.Hide();
            _videoSourceItem = null;
            return state;
        }

        public void ApplyConfigurationToLprCameraItem()
        {
            // Must run after Init and before Close, because Close clears _videoSourceItem.
            _videoSourceItem.Config.LicensePlateLists = _selectListsUserControl.SelectedLists.ToArray();
        }

        public bool ValidateConfiguration()
        {
            // The lists tab has no rule of its own to check, so it always reports valid.
            return true;
        }

        private void _selectListsUserControl_OnSelectedListsChanged(object sender, EventArgs e)
        {
            ConfigurationChangedByUser(this, e);
        }
        #endregion
    }
}
