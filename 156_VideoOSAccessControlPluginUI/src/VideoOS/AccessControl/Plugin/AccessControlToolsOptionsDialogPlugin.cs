/*
 * Shows one check box on the options page for the event server's "show development options"
 * setting and writes it back when the dialog saves. GenerateUserControl reads the settings through
 * the access control client of the current management server and keeps them in _globalSettings.
 * SaveChanges compares that copy with the check box and sends the whole settings object only when
 * the value differs. Both calls block on the client's asynchronous result. An exception is either
 * rethrown or, when the shared handler accepts it, turned into a disabled check box or a failed
 * save.
 */
using System;
using System.Windows.Forms;
using VideoOS.EventServer.Communication.AccessControl;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.AccessControl.Internal.Data;

namespace VideoOS.AccessControl.Plugin
{
    using Configuration = VideoOS.Platform.Configuration;

    /// <summary>
    /// The access control page of the management client's options dialog: the event server's
    /// global access control settings (whether the development tabs are shown).
    /// </summary>
    internal class AccessControlToolsOptionsDialogPlugin : ToolsOptionsDialogPlugin
    {
        private static readonly Guid AccessControlToolsOptionsDialogPluginId = new Guid("5C4E1D1A-7B1F-4C47-9C59-3E2B7A0E6F41");

        /// <summary>
        /// Source of the client that the Client property looks up on every use.
        /// </summary>
        private readonly AccessControlClientManager _accessControlClientManager;
        private OptionsUserControl _userControl;
        private AccessControlGlobalSettings _globalSettings;

        public AccessControlToolsOptionsDialogPlugin(AccessControlClientManager accessControlClientManager)
        {
            _accessControlClientManager = accessControlClientManager;
        }

        public override Guid Id
        {
            get { return AccessControlToolsOptionsDialogPluginId; }
        }

        public override string Name
        {
            get { return Resources.Strings.StringResources.OptionsDialog_Caption; }
        }

        public override void Init()
        {
        }

        public override void Close()
        {
            // Dropping the control makes a later SaveChanges return true without sending anything.
            _userControl = null;
        }

        /// <summary>
        /// Reads the settings from the event server; the check box is disabled when they cannot be
        /// read.
        /// </summary>
        public override ToolsOptionsDialogUserControl GenerateUserControl()
        {
            _userControl = new OptionsUserControl();
            try
            {
                // Blocks on the asynchronous call. A null response leaves the settings null, which
                // disables the check box just as a read failure does.
                _globalSettings = Client.GetGlobalSettingsAsync(new GetGlobalSettingsParams()).Result?.GlobalSettings;
            }
            catch (Exception ex)
            {
                // When the handler does not accept the exception it is rethrown unchanged;
                // otherwise the page stays usable with the setting unavailable.
                if (!AccessControlClientExceptionHandler.HandleException(ex, nameof(AccessControlToolsOptionsDialogPlugin), "AccessControlClient.GetGlobalSettings() exception."))
                {
                    throw;
                }
                _globalSettings = null;
            }
            _userControl.ShowDevelopmentOptionsCheckBox.Enabled = _globalSettings != null;
            _userControl.ShowDevelopmentOptionsCheckBox.Checked = _globalSettings != null && _globalSettings.ShowDevelopmentOptions;
            return _userControl;
        }

        /// <summary>
        /// Writes a changed setting to the event server.
        /// </summary>
        public override bool SaveChanges()
        {
            // Nothing is sent when no page exists, when the settings were never read, or when the
            // box still shows the stored value; each of these counts as a successful save.
            if (_userControl == null || _globalSettings == null || _globalSettings.ShowDevelopmentOptions == _userControl.ShowDevelopmentOptionsCheckBox.Checked)
            {
                return true;
            }

            try
            {
                // The cached settings are changed before the call, so they keep the new value even
                // when the call fails or returns null.
                _globalSettings.ShowDevelopmentOptions = _userControl.ShowDevelopmentOptionsCheckBox.Checked;
                // A null response is reported as a failed save.
                return Client.SetGlobalSettingsAsync(new SetGlobalSettingsParams { GlobalSettings = _globalSettings }).Result != null;
            }
            catch (Exception ex)
            {
                if (!AccessControlClientExceptionHandler.HandleException(ex, nameof(AccessControlToolsOptionsDialogPlugin), "AccessControlClient.SetGlobalSettings() exception."))
                {
                    throw;
                }
                return false;
            }
        }

        private AccessControlClient Client
        {
            // Looks up the client on each use, for the server that the management client is
            // connected to at that moment, rather than keeping one.
            get { return _accessControlClientManager.GetClient(Configuration.Instance.ServerFQID.ServerId); }
        }

        private class OptionsUserControl : ToolsOptionsDialogUserControl
        {
            public OptionsUserControl()
            {
                ShowDevelopmentOptionsCheckBox = new CheckBox { Text = "Show development options", AutoSize = true, Location = new System.Drawing.Point(10, 10) };
                Controls.Add(ShowDevelopmentOptionsCheckBox);
            }

            public CheckBox ShowDevelopmentOptionsCheckBox { get; private set; }
        }
    }
}
