/*
 * Wraps a platform OptionsDialogPlugin so the client's options dialog can show it through
 * IOptionsDialogComponent, passing the enabled flag, title, save, error text and help calls
 * straight to the plugin. Every wrapper adds its plugin to one static list when it is constructed.
 * The static InitOptionDialogPlugins and CloseOptionDialogPlugins walk that list to start and shut
 * down all wrapped plugins at once. For each dialog session, GetOptionsUserControl builds and
 * initializes a fresh user control, and CloseOptionsUserControl closes the one most recently
 * built.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.RemoteClient.Application.DRARIVEL.Manager;
using VideoOS.RemoteClient.Application.UI.Options;

namespace VideoOS.RemoteClient.Application.DRARIVEL
{
    public class PlatformOptionsDialogPlugin : IOptionsDialogComponent
    {
        private OptionsDialogPlugin _optionsDialogPlugin;
        /// <summary>
        /// Holds only the most recent control from GetOptionsUserControl, so
        /// CloseOptionsUserControl can close that one alone; it is null until the first call, which
        /// makes CloseOptionsUserControl do nothing before then.
        /// </summary>
        private OptionsDialogUserControl _lastUserControl;
        /// <summary>
        /// Shared by all instances and filled only in the constructor; nothing in this class
        /// removes or deduplicates entries, so wrapping the same plugin twice makes
        /// InitOptionDialogPlugins and CloseOptionDialogPlugins call it twice.
        /// </summary>
        private static List<OptionsDialogPlugin> _allOptionsDialogPlugins = new List<OptionsDialogPlugin>();

        public PlatformOptionsDialogPlugin(OptionsDialogPlugin extensionPlugin)
        {
            _optionsDialogPlugin = extensionPlugin;
            _allOptionsDialogPlugins.Add(_optionsDialogPlugin);
        }

        #region IOptionsDialogComponent
        bool IOptionsDialogComponent.OptionsEnabled
        {
            get { return _optionsDialogPlugin.OptionsEnabled; }
        }

        System.Drawing.Image IOptionsDialogComponent.OptionsIcon
        {
            get
            {
                return null;
            }
        }

        string IOptionsDialogComponent.OptionsTitle
        {
            get { return _optionsDialogPlugin.Name; }
        }

        string IOptionsDialogComponent.OptionsDescription
        {
            get { return ""; }
        }

        UserControl IOptionsDialogComponent.GetOptionsUserControl()
        {
            // Can only be one instance at a time. Note. MS sometimes requires multiple instances for a top component.
            _lastUserControl = _optionsDialogPlugin.GenerateUserControl();
            ((SCEnvironmentManager)EnvironmentManager.Instance).TraceCallToPlugin(_optionsDialogPlugin.Name, "OptionsDialogUserControl.Init()");
            // Each call asks the plugin for a new control and overwrites _lastUserControl, so an
            // earlier control can no longer be closed through this wrapper. Unlike Close,
            // exceptions from Init or from the SCEnvironmentManager cast are not caught here and
            // reach the caller.
            _lastUserControl.Init();
            return _lastUserControl;
        }

        bool IOptionsDialogComponent.SaveOptionsChanges()
        {
            return _optionsDialogPlugin.SaveChanges();
        }

        bool IOptionsDialogComponent.ManageOptionsSaveError(out string lastOptionsSaveError)
        {
            // The plugin's last error text is passed out on every call, whatever the outcome of
            // the save was.
            lastOptionsSaveError = _optionsDialogPlugin.GetLastSaveError();
            // we cannot get in loop since always false.
            return false;
        }

        void IOptionsDialogComponent.CloseOptionsUserControl()
        {
            if (_lastUserControl != null)
            {
                // Exceptions from the trace call or from the plugin's Close go to the platform
                // exception handler instead of propagating, so a failing plugin does not abort the
                // caller that closes the dialog.
                try
                {
                    ((SCEnvironmentManager)EnvironmentManager.Instance).TraceCallToPlugin(_optionsDialogPlugin.Name, "OptionsDialogUserControl.Close()");
                    _lastUserControl.Close();
                }
                catch (Exception ex)
                {
                    EnvironmentManager.Instance.ExceptionHandler("OptionsDialogUserControl.Close():" + _optionsDialogPlugin.Name, ex);
                }
            }
        }

        bool IOptionsDialogComponent.ShowHelp()
        {
            return _optionsDialogPlugin.ShowHelp();
        }
        #endregion

        /// <summary>
        /// Each plugin's Init runs in its own try block, so a plugin that throws is reported
        /// through the exception handler and the loop goes on to the next plugin in registration
        /// order.
        /// </summary>
        internal static void InitOptionDialogPlugins()
        {
            foreach (OptionsDialogPlugin plugin in _allOptionsDialogPlugins)
            {
                try
                {
                    ((SCEnvironmentManager)EnvironmentManager.Instance).TraceCallToPlugin(plugin.Name, "OptionDialogPlugins.Init()");
                    plugin.Init();
                }
                catch (Exception ex)
                {
                    EnvironmentManager.Instance.ExceptionHandler("OptionDialogPlugins.Close():" + plugin.Name, ex);
                }
            }
        }

        /// <summary>
        /// Mirrors InitOptionDialogPlugins: every registered plugin gets Close in registration
        /// order, each failure is reported and skipped, and the list itself is left intact.
        /// </summary>
        internal static void CloseOptionDialogPlugins()
        {
            foreach (OptionsDialogPlugin plugin in _allOptionsDialogPlugins)
            {
                try
                {
                    ((SCEnvironmentManager)EnvironmentManager.Instance).TraceCallToPlugin(plugin.Name, "OptionDialogPlugins.Close()");
                    plugin.Close();
                }
                catch (Exception ex)
                {
                    EnvironmentManager.Instance.ExceptionHandler("OptionDialogPlugins.Close():" + plugin.Name, ex);
                }
            }
        }
    }
}
