/*
 * A Windows Forms detail tab that hosts a WPF IDetailUserControl in an ElementHost that fills the
 * tab. Init stores the item, license handler and command client and clears saved state, so it must
 * run before Selected. Selected creates the WPF control from the stored type the first time the
 * tab is shown. Deselected optionally applies its edits, keeps the state its Close returns and
 * drops the control, so each new selection gets a fresh instance initialised with that state.
 * Events from the inner control are re-raised with this wrapper as sender, and the pending-changes
 * flag is mirrored into any live inner control.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using VideoOS.LPR.Common.WCF.Client;
using VideoOS.LPR.Common.Config;
using VideoOS.Platform.Admin;

namespace VideoOS.LPR.Plugin.Admin.DetailUserControls
{
    public class DetailUserControl : DetailedUserControl
    {
        // Handle the detail user controls created using WPF
        private PluginCommandClientWrapper _pluginCommandClientWrapper;
        private VideoSourceItem _videoSourceItem;
        private LicenseHandler _licenseHandler;
        /// <summary>
        /// Created through Activator.CreateInstance, so the type needs a public parameterless
        /// constructor, and the cast requires it to implement IDetailUserControl.
        /// </summary>
        private Type _detailUserControlType;
        private IDetailUserControl _detailUserControl;
        private bool _configurationChangesPending;
        /// <summary>
        /// The state returned by the last inner Close, handed to the next inner Init; Init resets
        /// it to null.
        /// </summary>
        private object _state;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Integration.ElementHost _elementHost;

        /// <summary>
        /// The value is stored even when no inner control exists, and it is copied into one when
        /// Selected creates it.
        /// </summary>
        public bool ConfigurationChangesPending
        {
            get
            {
                return _configurationChangesPending;
            }
            set
            {
                _configurationChangesPending = value;
                if (_detailUserControl != null)
                    _detailUserControl.ConfigurationChangesPending = _configurationChangesPending;
            }
        }
        /// <summary>
        /// Public delegate fields rather than events, each starting with an empty handler so
        /// raising them needs no null check.
        /// </summary>
        public EventHandler ConfigurationChangedByUser = (param0, param1) => { };
        public EventHandler ForceSaveConfiguration = (param0, param1) => { };

        public DetailUserControl(string tabDisplayName, System.Drawing.Image tabImage, Type detailUserControlType, string tabHelpId)
        {
            InitializeComponent();

            TabDisplayName = tabDisplayName;
            TabHelpId = tabHelpId;
            Image = tabImage;
            _detailUserControlType = detailUserControlType;
        }

        #region WPF handling

        public void Init(PluginCommandClientWrapper pluginCommandClientWrapper, VideoSourceItem videoSourceItem, LicenseHandler licenseHandler)
        {
            BackColor = System.Drawing.Color.White;
            _pluginCommandClientWrapper = pluginCommandClientWrapper;
            _videoSourceItem = videoSourceItem;
            _licenseHandler = licenseHandler;
            // Clearing the state stops state saved for a previous item from reaching the next
            // item's tab.
            _state = null;
        }

        /// <summary>
        /// Does nothing; the hosted control is torn down only in Deselected.
        /// </summary>
        public void Close()
        {
        }

        public override void Selected()
        {
            if (_detailUserControl == null)
            {
                _detailUserControl = (IDetailUserControl)Activator.CreateInstance(_detailUserControlType);
                // The pending flag is set before Init, so the new control sees it from the start.
                _detailUserControl.ConfigurationChangesPending = _configurationChangesPending;
                _detailUserControl.Init(_pluginCommandClientWrapper, _videoSourceItem, _licenseHandler, _state);
                // These subscriptions go away with the instance, which is dropped in Deselected,
                // so a new instance never gets a second set.
                _detailUserControl.ConfigurationChangedByUser += _detailUserControl_ConfigurationChangedByUser;
                _detailUserControl.ForceSaveConfiguration += _detailUserControl_ForceSaveConfiguration;
                _elementHost.Child = _detailUserControl.WpfUserControl;
            }
        }

        public override void Deselected(bool saveDetails)
        {
            if (_detailUserControl != null)
            {
                if (saveDetails)
                    _detailUserControl.ApplyConfigurationToLprCameraItem();

                // The state is kept whether or not the edits were applied.
                _state = _detailUserControl.Close();
                _detailUserControl = null;
                _elementHost.Child = null;
            }
        }

        public override bool ValidateDetails()
        {
            // With no live inner control there is nothing to check, so validation passes.
            return _detailUserControl == null || _detailUserControl.ValidateConfiguration();
        }

        private void _detailUserControl_ConfigurationChangedByUser(object sender, EventArgs e)
        {
            // Raised with this wrapper as sender and fresh args, not the inner control's.
            ConfigurationChangedByUser(this, new EventArgs());
        }

        private void _detailUserControl_ForceSaveConfiguration(object sender, EventArgs e)
        {
            ForceSaveConfiguration(this, new EventArgs());
        }
        #endregion

        #region Windows Forms stuff
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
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
        private void InitializeComponent()
        {
            _elementHost = new System.Windows.Forms.Integration.ElementHost();
            SuspendLayout();
            // 
            // _elementHost
            // 
            _elementHost.Dock = System.Windows.Forms.DockStyle.Fill;
            _elementHost.Location = new System.Drawing.Point(0, 0);
            _elementHost.Name = "_elementHost";
            _elementHost.Size = new System.Drawing.Size(800, 800);
            _elementHost.TabIndex = 0;
            _elementHost.Text = "elementHost";
            _elementHost.Child = null;
            // 
            // DetailUserControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_elementHost);
            Name = "DetailUserControl";
            Size = new System.Drawing.Size(800, 800);
            ResumeLayout(false);
        }
        #endregion
        #endregion
    }
}
