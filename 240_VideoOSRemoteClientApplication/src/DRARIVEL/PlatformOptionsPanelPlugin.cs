/*
 * Each instance wraps one plug-in, and the plug-in's id becomes AutomationId.
 * GetOptionsUserControl builds, initializes and remembers a new control, so
 * CloseOptionsUserControl closes the control handed out last. The internal InitOptionDialogPlugin
 * and CloseOptionDialogPlugin drive the plug-in's own lifecycle.
 */
using System;
using System.Windows.Forms;
using VideoOS.Platform.Client;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.DRARIVEL.Manager;
using VideoOS.RemoteClient.Application.UI.Settings;

namespace VideoOS.RemoteClient.Application.DRARIVEL
{
    /// <summary>
    /// Adapts a DRARIVEL options dialog plug-in to the client's options panel, tracing each call into
    /// the plug-in and passing exceptions from the plug-in's init and close to the platform
    /// exception handler.
    /// </summary>
    public class PlatformOptionsPanelPlugin : IOptionsPanelComponent, IAutomationTestVisible
    {
        private OptionsDialogPlugin _optionsDialogPlugin;
        /// <summary>
        /// Set by each GetOptionsUserControl call; while it is still null, closing does nothing.
        /// </summary>
        private OptionsDialogUserControl _lastUserControl;

        public PlatformOptionsPanelPlugin(OptionsDialogPlugin extensionPlugin)
        {
            _optionsDialogPlugin = extensionPlugin;
            AutomationId = _optionsDialogPlugin.Id.ToString();
        }

        bool IOptionsPanelComponent.OptionsEnabled
        {
            get { return _optionsDialogPlugin.OptionsEnabled; }
        }

        string IOptionsPanelComponent.OptionsTitle
        {
            get { return _optionsDialogPlugin.Name; }
        }

        /// <summary>
        /// The control's Init is traced but not wrapped in a try, so an exception from it reaches
        /// the caller, unlike on the close paths.
        /// </summary>
        UserControl IOptionsPanelComponent.GetOptionsUserControl()
        {
            _lastUserControl = _optionsDialogPlugin.GenerateUserControl();
            ((SCEnvironmentManager)VideoOS.Platform.EnvironmentManager.Instance).TraceCallToPlugin(_optionsDialogPlugin.Name , "OptionsDialogUserControl.Init()");
            _lastUserControl.Init();
            return _lastUserControl;
        }

        /// <summary>
        /// errorMessage stays empty on success; the plug-in's last save error is fetched only when
        /// SaveChanges returns false.
        /// </summary>
        bool IOptionsPanelComponent.TrySaveChanges(out string errorMessage)
        {
            errorMessage = string.Empty;
            bool result = _optionsDialogPlugin.SaveChanges();
            if (!result)
                errorMessage = _optionsDialogPlugin.GetLastSaveError();
            return result;
        }

        void IOptionsPanelComponent.CloseOptionsUserControl()
        {
            if (_lastUserControl != null)
            {
                try
                {
                    ((SCEnvironmentManager)VideoOS.Platform.EnvironmentManager.Instance).TraceCallToPlugin(_optionsDialogPlugin.Name, "OptionsDialogUserControl.Close()");
                    _lastUserControl.Close();
                }
                catch (Exception ex)
                {
                    VideoOS.Platform.EnvironmentManager.Instance.ExceptionHandler("OptionsDialogUserControl.Close():" + _optionsDialogPlugin.Name, ex);
                }
            }
        }

        bool IOptionsPanelComponent.ShowHelp()
        {
            return _optionsDialogPlugin.ShowHelp();
        }

        /// <summary>
        /// Exceptions are passed to the platform exception handler, labelled with the call and
        /// plug-in name, and then swallowed so the caller carries on.
        /// </summary>
        internal void InitOptionDialogPlugin()
        {
            try
            {
                ((SCEnvironmentManager)VideoOS.Platform.EnvironmentManager.Instance).TraceCallToPlugin(_optionsDialogPlugin.Name, "OptionDialogPlugin.Init()");
                _optionsDialogPlugin.Init();
            }
            catch (Exception ex)
            {
                VideoOS.Platform.EnvironmentManager.Instance.ExceptionHandler("OptionDialogPlugin.Init():" + _optionsDialogPlugin.Name, ex);
            }
        }

        /// <summary>
        /// Same tracing and exception handling as InitOptionDialogPlugin, applied to the plug-in's
        /// Close.
        /// </summary>
        internal void CloseOptionDialogPlugin()
        {
            try
            {
                ((SCEnvironmentManager)VideoOS.Platform.EnvironmentManager.Instance).TraceCallToPlugin(_optionsDialogPlugin.Name, "OptionDialogPlugin.Close()");
                _optionsDialogPlugin.Close();
            }
            catch (Exception ex)
            {
                VideoOS.Platform.EnvironmentManager.Instance.ExceptionHandler("OptionDialogPlugin.Close():" + _optionsDialogPlugin.Name, ex);
            }
        }

        public string AutomationId { get; private set; }
    }
}
