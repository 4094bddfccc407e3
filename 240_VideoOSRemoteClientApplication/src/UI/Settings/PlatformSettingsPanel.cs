using System;
using System.Windows;
using System.Windows.Controls;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Application.UI.Settings
{
    /// <summary>
    /// Settings panel for built-in and plugin settings options
    /// </summary>
    public class PlatformSettingsPanel : IOptionsPanelWPFComponent, IAutomationTestVisible, IComponentIdentity
    {
        /// <summary>
        /// Wraps a settings plugin as an options page and forwards calls to it.
        /// </summary>
        private readonly SettingsPanelPlugin _plugin;
        private UserControl _userControl;

        /// <summary>
        /// The plugin is initialised once, at construction, before any control is requested.
        /// </summary>
        public PlatformSettingsPanel(SettingsPanelPlugin plugin)
        {
            _plugin = plugin;
            _plugin.Init();
        }
        /// <summary>
        /// Automation Id for this panel
        /// </summary>
        public string AutomationId => _plugin.Title;

        /// <summary>
        /// Comes from the plugin, so it is the same for every panel built from that plugin.
        /// </summary>
        public Guid Id => _plugin.Id;

        public bool OptionsEnabled => true;

        public string OptionsTitle => _plugin.Title;

        /// <summary>
        /// The control is generated once and reused until CloseOptionsUserControl.
        /// </summary>
        public UserControl GetOptionsUserControl()
        {
            if (_userControl == null)
            {
                _userControl = _plugin.GenerateUserControl();
            }

            return _userControl;
        }

        /// <summary>
        /// The plugin closes its control before the reference is dropped, so the next request
        /// generates a fresh control.
        /// </summary>
        public void CloseOptionsUserControl()
        {
            _plugin.CloseUserControl();

            //Set the reference to the user control to null to ensure that the user control is not reused.
            _userControl = null;
        }

        public bool ShowHelp()
        {
            return _plugin.ShowHelp();
        }

        public bool TrySaveChanges(out string errorMessage) 
        { 
            return _plugin.TrySaveChanges(out errorMessage);
        }

        /// <summary>
        /// Closes the plugin itself, which is separate from closing its user control.
        /// </summary>
        public void Close()
        {
            _plugin.Close();
        }
    }   
}
