/*
 * Edits a video source's enabled state and description, shows its camera, and lets the user pick
 * the LPR server the source belongs to. FillContent resolves the camera item and server id from
 * the item and records the starting enabled state. UpdateItem writes the edited values back,
 * moving the item under a newly picked server by changing its FQID. ValidateContent blocks
 * switching on a source that was off when no video source license is free.
 */
using System;
using System.Windows.Forms;
using VideoOS.LPR.Common;
using VideoOS.LPR.Common.Config;
using VideoOS.LPR.Plugin.Resources;
using VideoOS.Platform;
using VideoOS.Platform.UI;

namespace VideoOS.LPR.Plugin.Admin.VideoSource
{
    /// <summary>
    /// The configuration tab to set Video Source enabled state and LPR server and Camera references.
    /// </summary>
    public partial class InfoTab : UserControl, IVideoSourceTab
    {
        /// <summary>
        /// Enabled state at load time. It lets ValidateContent tell a newly enabled source, which
        /// needs a free license, from one that was already enabled.
        /// </summary>
        private bool _enabledInitVal;

        public LicenseHandler LicenseHandler { get; set; }

        public Item CameraItem { get; private set; }

        public ServerId LPRServerId { get; private set; }

        /// <summary>
        /// Falls back to a fixed text when the camera reference did not resolve. It is used both
        /// for the camera text box and for the item name.
        /// </summary>
        internal String DisplayName
        {
            get
            {
                if (CameraItem == null)
                {
                    return Strings.NoCameraSelected;
                }
                return CameraItem.Name;
            }
        }

        public InfoTab()
        {
            InitializeComponent();
        }

        #region IVideoSourceTab Members

        public event EventHandler ConfigurationChangedByUser;

        public event EventHandler ShowTestPreview;

        public void UpdateItem(VideoSourceItem item)
        {
            item.Name = DisplayName;      // Update Title in case LPR server or Camera changed
            item.Enabled = checkBoxEnabled.Checked;
            if (CameraItem != null)
            {
                item.CameraFQID = CameraItem.FQID;
            }
            item.Description = textBoxDescription.Text;
            // The server id and the parent id are replaced together, so the FQID points at the
            // chosen server. Nothing changes when the id is already the same.
            if (LPRServerId.Id != item.FQID.ParentId)
            {
                item.FQID.ServerId = LPRServerId;
                item.FQID.ParentId = LPRServerId.Id;
            }
        }

        public void FillContent(VideoSourceItem item)
        {
            CameraItem = VideoOS.Platform.Configuration.Instance.GetItem(item.CameraFQID);
            LPRServerId = item.FQID.ServerId;
            checkBoxEnabled.Checked = item.Enabled;
            _enabledInitVal = item.Enabled;
            textBoxCamera.Text = DisplayName;
            textBoxDescription.Text = item.Description;
        }

        public bool ValidateContent()
        {
            // If enabling item, check license availability
            if (!_enabledInitVal && checkBoxEnabled.Checked)
            {
                // With fewer than one free license, the dialog is shown and returning false fails
                // validation.
                if (LicenseHandler.VideoSourceLicenseAvailable < 1)
                {
                    // Warn user
                    EnvironmentManager.Instance.ExceptionDialog(Strings.ErrorDialogCaption, new ExceptionDialogException(Strings.VideoSourceLicenseExceeded));
                    return false;
                }
            }
            return true;
        }

        public void ClearContent()
        {
            CameraItem = null;
            // A new empty ServerId is assigned rather than null, because UpdateItem reads
            // LPRServerId.Id.
            LPRServerId = new ServerId();
            checkBoxEnabled.Checked = false;
            textBoxCamera.Clear();
            textBoxDescription.Clear();
        }

        #endregion

        #region input change
        private void OnUserChange(object sender, EventArgs e)
        {
            if (ConfigurationChangedByUser != null)
                ConfigurationChangedByUser(this, new EventArgs());
        }
        #endregion

        private void btnServer_Click(object sender, EventArgs e)
        {
            using (ItemPickerForm itemSelect = new ItemPickerForm())
            {
                itemSelect.ShowIcon = false;
                itemSelect.Text = VideoOS.LPR.Plugin.Resources.Strings.LPRServerPickerCaption;

                itemSelect.KindFilter = VideoOS.LPR.Common.Constants.LPRServerKind;
                itemSelect.Init(VideoOS.Platform.Configuration.Instance.GetItemsByKind(VideoOS.LPR.Common.Constants.LPRServerKind),ItemHierarchy.SystemDefined);

                // The server changes only on OK with a selected item that has an FQID. Only its
                // server id is kept, and the change is reported as a user edit.
                if (itemSelect.ShowDialog() == DialogResult.OK && itemSelect.SelectedItem != null && itemSelect.SelectedItem.FQID != null)
                {
                    LPRServerId = itemSelect.SelectedItem.FQID.ServerId;
                    OnUserChange(this, new EventArgs());
                }
            }
        }

    }
}
