/*
 * Lets a WinForms options panel component appear on the WPF options page. Title, enabled state,
 * saving and help are forwarded to the wrapped component. Its control is themed and hosted in a
 * WindowsFormsHost inside a UserControl that is built on first request. Closing clears and
 * disposes the host, so the next request builds a fresh one.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using VideoOS.UI.Common.WPF.Utils.FormIntegration;
using WinFormsHost = System.Windows.Forms.Integration.WindowsFormsHost;

namespace VideoOS.RemoteClient.Application.UI.Settings
{
    /// <summary>Serves as a container, which allows an IOptionsPanelComponent to work in WPF frontpage.</summary>
    internal class OptionDialogComponentWrapper : IOptionsPanelWPFComponent
    {
        private IOptionsPanelComponent _optionsDialogComponent;
        private WinFormsHost _winFormsHost;
        private UserControl _userControl;

        public OptionDialogComponentWrapper(IOptionsPanelComponent optionsDialogComponent)
        {
            // Each wrapper gets a new id; the wrapped component supplies none.
            Id = Guid.NewGuid();

            _optionsDialogComponent = optionsDialogComponent;
            AutomationId = optionsDialogComponent.AutomationId;
        }

        public Guid Id { get; private set; }
        public bool OptionsEnabled { get { return _optionsDialogComponent.OptionsEnabled; } }
        public string OptionsTitle { get { return _optionsDialogComponent.OptionsTitle; } }
        public string AutomationId { get; private set; }

        bool IOptionsPanelWPFComponent.TrySaveChanges(out string errorMessage)
        {
            return _optionsDialogComponent.TrySaveChanges(out errorMessage);
        }

        /// <summary>
        /// Built once and cached; the host font comes from shared constants, and the component's
        /// control is themed before being hosted.
        /// </summary>
        public UserControl GetOptionsUserControl()
        {
            if (_userControl == null)
            {
                _userControl = new UserControl();
                _winFormsHost = new WinFormsHost();
                _winFormsHost.Margin = new Thickness(0);
                _winFormsHost.FontSize = WindowsFormsHostConstants.FontSize;
                _winFormsHost.FontFamily = new FontFamily(WindowsFormsHostConstants.FontFamily);
                var component = _optionsDialogComponent.GetOptionsUserControl();
                Application.ControllerManager.ThemeController.ThemeWinFormControl(component);
                _winFormsHost.Child = component;
                _userControl.Content = _winFormsHost;
            }
            return _userControl;
        }

        internal IOptionsPanelComponent GetOptionsDialogComponent()
        {
            return _optionsDialogComponent;
        }

        /// <summary>
        /// Requires an earlier GetOptionsUserControl call, since the host is used without a null
        /// check; clearing both fields lets the next call rebuild.
        /// </summary>
        void IOptionsPanelWPFComponent.CloseOptionsUserControl()
        {
            _optionsDialogComponent.CloseOptionsUserControl();

            _winFormsHost.Child = null;
            _winFormsHost.Dispose();
            _winFormsHost = null;

            _userControl = null;
        }

        bool IOptionsPanelWPFComponent.ShowHelp()
        {
            return _optionsDialogComponent.ShowHelp();
        }
    }
}
