/*
 * Wraps a plugin-supplied WPF properties control for a platform view item. The constructor asks
 * the view item's plugin manager to generate the control, traces the call, then initializes it.
 * Dispose traces and closes the control the same way. In both, a plugin exception goes to the
 * environment's exception handler instead of propagating.
 */
using System;
using System.Windows;

using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.RemoteClient.Application.DRARIVEL;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Application.UI.Panels.ViewModels.PropertiesPanel
{
    public sealed class PlatformPropertiesViewModel : ViewModelBase, IDisposable
    {
        private PropertiesWpfUserControl _userControl;
        private PlatformViewItem _viewItem;

        internal PlatformPropertiesViewModel(PlatformViewItem viewItem)
        {
            _viewItem = viewItem;
            _userControl = viewItem.PlatformPluginViewItemManager.GeneratePropertiesWpfUserControl();
            if (_userControl != null)
            {
                // Because an Init failure is only reported, the view model is still constructed
                // and exposes the control.
                try
                {
                    ((DRARIVEL.Manager.SCEnvironmentManager)EnvironmentManager.Instance).TraceCallToPlugin(viewItem.ViewItemPlugin, viewItem.DisplayName + " PropertiesControl.Init()");
                    _userControl.Init();
                }
                catch (Exception ex)
                {
                    EnvironmentManager.Instance.ExceptionHandler(viewItem.ViewItemPlugin.Name, "PlatformPropertiesViewModel::PropertiesControl.Init()", ex);
                }
            }
        }

        /// <summary>
        /// Null when the plugin produced no control or after Dispose.
        /// </summary>
        public object Content
        {
            get
            {
                return _userControl;
            }
        }

        public void Dispose()
        {
            if (_userControl != null)
            {
                ((DRARIVEL.Manager.SCEnvironmentManager)EnvironmentManager.Instance).TraceCallToPlugin(_viewItem.ViewItemPlugin, _viewItem.DisplayName + " PropertiesControl.Close()");
                try
                {
                    _userControl.Close();
                }
                catch (Exception ex)
                {
                    EnvironmentManager.Instance.ExceptionHandler(_viewItem.ViewItemPlugin.Name, "PropertiesControl.Close()", ex);
                }
            }
            // Clearing the field makes a second Dispose skip Close.
            _userControl = null;
        }
    }
}
