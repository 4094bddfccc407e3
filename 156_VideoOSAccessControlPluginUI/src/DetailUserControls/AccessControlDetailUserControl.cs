/*
 * Wraps one WPF detail tab inside a WinForms admin tab. The constructor stores only the tab's
 * type, and an instance of it is created when the tab is selected, then hosted in an element host
 * that fills the control. Init must run before Selected, because the system manager and clients it
 * stores are handed to each new instance. The instance's change and force-save events are passed
 * on with this wrapper as sender. The pending-changes flag is kept here, so a new instance starts
 * with the current value. Deselected closes and drops the instance, and applies its edits first
 * only when asked to.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using AccessControlSystemManager = VideoOS.Platform.AccessControl.Internal.AccessControlSystem.AccessControlSystemManager;
using VideoOS.EventServer.Communication.AccessControl;

namespace VideoOS.AccessControl.Plugin.UI.DetailUserControls
{
    /// <summary>
    /// Detail user control class for AccessControl UserControls.
    /// </summary>
    public class AccessControlDetailUserControl : VideoOS.Platform.Admin.DetailedUserControl
    {
        /// <summary>
        /// Must be a type implementing IDetailUserControl with a public parameterless constructor,
        /// because Selected casts the Activator result to that interface; any other type fails
        /// there at run time.
        /// </summary>
        private Type _detailUserControlType;

        /// <summary>
        /// Null whenever the tab is not selected, which is why every member that forwards to it
        /// checks for null first.
        /// </summary>
        private IDetailUserControl _detailUserControl = null;
        private AccessControlSystemManager _accessControlSystemManager = null;
        private AccessControlClient _accessControlClient = null;
        private AccessControlClient _accessControlClientExtendedTimeout = null;

        private IContainer components = null;
        private ElementHost _elementHost;

        /// <summary>
        /// Kept here so the value survives while no inner instance exists and can be copied into
        /// the next one in Selected.
        /// </summary>
        internal bool HasConfigurationChanges { get; private set; }

        /// <summary>
        /// Tell the user control that configuration has been changed since last save of configuration.
        /// </summary>
        public bool SomeConfigarationChangesPending
        {
            set
            {
                HasConfigurationChanges = value;
                if (_detailUserControl != null)
                {
                    // Forwarded only when an instance exists; otherwise Selected copies the stored
                    // value in when it creates one.
                    _detailUserControl.SomeConfigarationChangesPending = HasConfigurationChanges;
                }
            }
        }

        /// <summary>
        /// Event that tell listener (DetailUserControlManager) that configuration is changed by user.
        /// </summary>
        public EventHandler ConfigurationChangedByUser = new EventHandler(delegate { });

        /// <summary>
        /// Event that tell listener (DetailUserControlManager) that configuration should be saved,
        /// independent if configuration has been changed or not. 
        /// </summary>
        public EventHandler ForceSaveConfiguration = new EventHandler(delegate { });

        public AccessControlDetailUserControl(string tabDisplayName, Image tabImage, Type detailUserControlType, string tabHelpId)
        {
            InitializeComponent();

            TabDisplayName = tabDisplayName;
            TabHelpId = tabHelpId;
            Image = tabImage;
            // Only the type is kept; no instance exists until the tab is first selected.
            _detailUserControlType = detailUserControlType;
        }

        public void Init(AccessControlSystemManager accessControlSystemManager, AccessControlClient accessControlClient, AccessControlClient accessControlClientExtendedTimeout)
        {
            _accessControlSystemManager = accessControlSystemManager;
            _accessControlClient = accessControlClient;
            _accessControlClientExtendedTimeout = accessControlClientExtendedTimeout;
        }

        public void Close()
        {
        }

        public void Clear()
        {
            // Passing false closes any live instance without applying its edits, so unsaved
            // changes in an open tab are dropped.
            Deselected(false);
            _accessControlSystemManager = null;
            _accessControlClient = null;
        }

        public override void Selected()
        {
            // Selecting again while an instance exists keeps that instance and its unsaved state.
            if (_detailUserControl == null)
            {
                _detailUserControl = (IDetailUserControl)Activator.CreateInstance(_detailUserControlType);
                // Set before Init so the instance knows about pending changes from the start.
                _detailUserControl.SomeConfigarationChangesPending = HasConfigurationChanges;
                _detailUserControl.Init(_accessControlSystemManager, _accessControlClient, _accessControlClientExtendedTimeout);
                _detailUserControl.ConfigurationChangedByUser += DetailUserControl_ConfigurationChangedByUser;
                _detailUserControl.ForceSaveConfiguration += DetailUserControl_ForceSaveConfiguration;

                // The element host is what lets the WPF control appear inside this WinForms
                // control.
                _elementHost.Child = _detailUserControl.WPFUserControl;
            }
        }

        public override void Deselected(bool saveDetails)
        {
            if (_detailUserControl != null)
            {
                if (saveDetails)
                {
                    // Edits reach the system item only here; with saveDetails false they are lost
                    // when the instance is closed below.
                    _detailUserControl.ApplyConfigurationToAccessControlSystemItem();
                }
                _detailUserControl.Close();
                _detailUserControl = null;
                _elementHost.Child = null;
                // Reset after closing, so the next instance starts with no pending changes unless
                // the setter is called again.
                HasConfigurationChanges = false;
            }
        }

        public override bool ValidateDetails()
        {
            // A tab that was never selected has nothing to validate and reports valid.
            return (_detailUserControl == null) ? true : _detailUserControl.ValidateConfiguration();
        }

        private void DetailUserControl_ConfigurationChangedByUser(object sender, EventArgs e)
        {
            // Raised again with this wrapper as sender, so the listener sees which tab changed
            // rather than the inner instance.
            ConfigurationChangedByUser.Invoke(this, new EventArgs());
        }

        private void DetailUserControl_ForceSaveConfiguration(object sender, EventArgs e)
        {
            ForceSaveConfiguration.Invoke(this, new EventArgs());
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            _elementHost = new ElementHost();
            SuspendLayout();
            _elementHost.Dock = DockStyle.Fill;
            _elementHost.Location = new Point(0, 0);
            _elementHost.Name = "_elementHost";
            _elementHost.Size = new Size(425, 283);
            _elementHost.TabIndex = 0;
            _elementHost.Text = "elementHost";
            _elementHost.Child = null;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_elementHost);
            Name = "AccessControlDetailUserControl";
            ResumeLayout(false);
        }
    }
}
