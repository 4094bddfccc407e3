using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Interfaces;
using VideoOS.RemoteClient.Application.Services;
using VideoOS.RemoteClient.Plugin.AdvancedKeyboardControl.MultiKeyActions;

namespace VideoOS.RemoteClient.Plugin.AdvancedKeyboardControl
{
    /// <summary>
    /// This plugin handles keyboard input to change selected view item content.
    /// </summary>
    /// <remarks>
    /// By pressing the asterisk (*) key followed by one or more keys a predefined action is executed.</remarks>
    public class AdvancedKeyboardControl : ExtensionPluginBase, IExportPlugin, IPlugin, IPluginExporter, IFileMappingExporter, IExporter
    {
        /// <summary>
        /// Registered multi-key actions
        /// </summary>
        private readonly List<MultiKeyActionBase> _multiKeyActionList = new List<MultiKeyActionBase>();
        /// <summary>
        /// Holds the multi-key action that is collecting keys; while it is set, every key press
        /// goes to it and the single-key shortcuts in the key-down handler are ignored.
        /// </summary>
        private MultiKeyActionBase _activeMultiKeyAction;
        
        /// <summary>
        /// Gets the selected workroom.
        /// </summary>
        /// <value>The selected workroom.</value>
        private VideoOS.RemoteClient.Application.Controllers.Workroom.IWorkroom SelectedWorkroom
        {
            get
            {
                // Follows the globally selected window, so with several windows open the shortcuts
                // act on the workroom of whichever window is selected.
                return this.ControllerManager.MultiWindowController.GetGlobalSelectedWindowManager().WorkroomController.SelectedWorkroom;
            }
        }

        /// <summary>
        /// Returns the id of the ExtensionPlugin.
        /// </summary>
        /// <value></value>
        public override Guid Id => new Guid("2BA838E5-8E27-419d-B922-3CCCD2D98244");
        
        /// <summary>
        /// Gets a value indicating whether the plugin or feature is available in the running system.
        /// </summary>
        /// <value><c>true</c> if the feature is licensed, otherwise <c>false</c>.</value>
        public override bool PluginLicenseOk => true;

        /// <summary>
        /// Performs custom initialization logic.
        /// </summary>
        protected override void DoInit()
        {
            // Order matters: the first action whose start key matches wins, so an action added
            // earlier shadows a later one that uses the same start key.
            _multiKeyActionList.Add(new ChangeCameraAction(ControllerManager));
            _multiKeyActionList.Add(new ChangeViewAction(ControllerManager));
            // 2023R3: If disable Shortcut for switching content in selected view item, the option is not to use it anymore, don't add this start key to list...
            if (!VideoOS.Shared.ClientApplicationConfiguration.DisableShortcutSelectedViewitem)
            {
                _multiKeyActionList.Add(new ChangeSelectedViewItemAction(ControllerManager));
            }

            // Both handlers are removed again in DoClose; keep the two lists of subscriptions in
            // step.
            ControllerManager.ApplicationController.KeyboardEvents.KeyPressEvent += ApplicationControllerOnKeyPressEvent;
            ControllerManager.ApplicationController.KeyboardEvents.KeyDownEvent += ApplicationController_KeyDownEvent;
            // Cancellation from an action clears the active action only when it is still the one
            // collecting keys.
            _multiKeyActionList.ForEach(a => a.ActionCanceled += Action_ActionCanceled);
        }

        /// <summary>
        /// Perfoms custom plugin closing logic.
        /// </summary>
        protected override void DoClose()
        {
            // The ActionCanceled subscriptions are not removed here; they live as long as the
            // action objects in the list.
            ControllerManager.ApplicationController.KeyboardEvents.KeyPressEvent -= ApplicationControllerOnKeyPressEvent;
            ControllerManager.ApplicationController.KeyboardEvents.KeyDownEvent -= ApplicationController_KeyDownEvent;
        }

        private void Action_ActionCanceled(object sender, EventArgs e)
        {
            // A sender that is not a MultiKeyActionBase becomes null and clears the active action
            // only when no action is active.
            CancelAction(sender as MultiKeyActionBase);
        }
        
        private void CancelAction(MultiKeyActionBase multiKeyAction)
        {
            if (_activeMultiKeyAction == multiKeyAction)
            {
                _activeMultiKeyAction = null;
            }
        }

        /// <summary>
        /// Routes typed characters: with no action active a start key begins one; otherwise the key
        /// goes to the active action.
        /// </summary>
        private void ApplicationControllerOnKeyPressEvent(object sender, KeyPressEventArgs keyPressEventArgs)
        {
            if (!PluginLicenseOk)
            {
                return;
            }
            if (!base.IsReady)
            {
                return;
            }
            // Shortcuts stay off in full screen mode, including keys that would continue a
            // sequence already started.
            if (this.ControllerManager.MultiWindowController.GetGlobalSelectedWindowManager().WindowState == VideoOS.RemoteClient.Application.Controllers.WindowManager.WindowStates.FullScreen)
            {
                return;
            }

            if (keyPressEventArgs != null)
            {
                char keyChar = keyPressEventArgs.KeyChar;

                if (_activeMultiKeyAction == null)
                {
                    var startAction = GetMultiKeyActionForStartKey(keyChar);
                    if (startAction != null)
                    {
                        // The return value of StartAction is ignored; an action becomes active as
                        // soon as its start key is seen.
                        startAction.StartAction(keyChar);

                        _activeMultiKeyAction = startAction;
                    }
                }
                else
                {
                    var wasKeyAccepted = _activeMultiKeyAction.KeyPressed(keyChar);
                    if (wasKeyAccepted)
                    {
                        _activeMultiKeyAction = null;
                    }
                }
            }
        }

        /// <summary>
        /// Handles the single-key navigation shortcuts; KeyData includes modifiers, so
        /// Shift+NumPad6 or Ctrl+Home match no case.
        /// </summary>
        private void ApplicationController_KeyDownEvent(object sender, KeyEventArgs e)
        {
            if (!PluginLicenseOk)
            {
                return;
            }
            if (!base.IsReady)
            {
                return;
            }
            if (this.ControllerManager.MultiWindowController.GetGlobalSelectedWindowManager().WindowState == VideoOS.RemoteClient.Application.Controllers.WindowManager.WindowStates.FullScreen)
            {
                return;
            }
            // While a sequence is being typed, keys such as Enter belong to it and must not also
            // maximise the selected item.
            if (_activeMultiKeyAction != null)
            {
                return;
            }

            var viewSelection = ControllerManager.ApplicationController.GlobalViewSelection;

            switch (e.KeyData)
            {
                case Keys.NumPad6:
                    ActionsManager.Invoke(typeof(MoveViewItemSelectionRightAction));
                    break;
                case Keys.NumPad4:
                    ActionsManager.Invoke(typeof(MoveViewItemSelectionLeftAction));
                    break;
                case Keys.NumPad8:
                    ActionsManager.Invoke(typeof(MoveViewItemSelectionUpAction));
                    break;
                case Keys.NumPad2:
                    ActionsManager.Invoke(typeof(MoveViewItemSelectionDownAction));
                    break;
                case Keys.Return:
                    ActionsManager.Invoke(typeof(ToggleSelectedViewItemMaximizedStateAction));
                    break;
                case Keys.Home:
                    // Home selects the first item and does nothing when no view is selected or the
                    // view has no items.
                    if (viewSelection.SelectedView != null && viewSelection.SelectedView.ViewItems != null && viewSelection.SelectedView.ViewItems.Count > 0)
                    {
                        ActionsManager.Invoke(typeof(SelectViewItemAction), viewSelection.SelectedView.ViewItems[0]);
                    }
                    break;
                case Keys.End:
                    if (viewSelection.SelectedView != null && viewSelection.SelectedView.ViewItems != null)
                    {
                        // End selects the last item, index Count - 1, so a view with 4 items
                        // selects index 3; an empty view is left alone.
                        int count = viewSelection.SelectedView.ViewItems.Count;
                        if (count > 0)
                        {
                            ActionsManager.Invoke(typeof(SelectViewItemAction), viewSelection.SelectedView.ViewItems[viewSelection.SelectedView.ViewItems.Count - 1]);
                        }
                    }
                    break;
            }
        }
        
        private MultiKeyActionBase GetMultiKeyActionForStartKey(char keyChar)
        {
            foreach (var keypadAction in _multiKeyActionList)
            {
                if (keypadAction.IsStartKey(keyChar))
                {
                    return keypadAction;
                }
            }
            return null;
        }

        private void WriteDebugInfoKey(KeyPressEventArgs keyPressEventArgs)
        {
            System.Diagnostics.Trace.WriteLine("*************************** " + DateTime.Now.ToString(CultureInfo.InvariantCulture));
            System.Diagnostics.Trace.WriteLine(String.Format(CultureInfo.InvariantCulture, "KeyChar  : {0}", keyPressEventArgs.KeyChar));
        }

        private void WriteDebugInfoKey(KeyEventArgs keyEventArgs)
        {
            System.Diagnostics.Trace.WriteLine("*************************** " + DateTime.Now.ToString(CultureInfo.InvariantCulture));
            System.Diagnostics.Trace.WriteLine(String.Format(CultureInfo.InvariantCulture, "KeyValue  : {0}", keyEventArgs.KeyValue));
            System.Diagnostics.Trace.WriteLine(String.Format(CultureInfo.InvariantCulture, "KeyCode   : {0}", keyEventArgs.KeyCode));
            System.Diagnostics.Trace.WriteLine(String.Format(CultureInfo.InvariantCulture, "KeyData   : {0}", keyEventArgs.KeyData));
            System.Diagnostics.Trace.WriteLine(String.Format(CultureInfo.InvariantCulture, "Modifiers : {0}", keyEventArgs.Modifiers));
            System.Diagnostics.Trace.WriteLine(String.Format(CultureInfo.InvariantCulture, "Shift     : {0}", keyEventArgs.Shift));
            System.Diagnostics.Trace.WriteLine(String.Format(CultureInfo.InvariantCulture, "Control   : {0}", keyEventArgs.Control));
            System.Diagnostics.Trace.WriteLine(String.Format(CultureInfo.InvariantCulture, "Alt       : {0}", keyEventArgs.Alt));
        }

        /// <summary>
        /// Creates the exporter objects that know how to perform the export.
        /// Only the Smart Client Player format is exported, by this object itself.
        /// </summary>
        /// <param name="settings">Export settings defining where this export is to export its information to.</param>
        /// <returns>A list holding this exporter, or null when the Smart Client Player format is not exported.</returns>
        public IList<IExporter> CreateExporters(IExporterSettings settings)
        {
            // Returning null rather than an empty list signals that no exporter applies to other
            // export formats.
            if (settings.ExportingSmartClientPlayerFormat)
            {
                var list = new List<IExporter>();
                list.Add(this);
                return list;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Should information of this plugin be included in the backup or not.
        /// </summary>
        public bool IncludeInExport => true;

        /// <summary>
        /// This function returns the mapping of the full content of the
        /// source directory to the export destination directory with the
        /// same file structure.
        /// </summary>
        /// <param name="sourceBaseDir">The source base dir.</param>
        /// <returns>A list of ViewerMapping relating to all file export needs of the plugin.</returns>
        public List<ViewerMapping> GetExportFileMappings(System.IO.DirectoryInfo sourceBaseDir)
        {
            // Copies the whole plugin source directory into the export with the same layout, so
            // every file there ends up in the export.
            List<VideoOS.RemoteClient.Application.Common.Plugin.ViewerMapping> ret = VideoOS.RemoteClient.Application.Common.Plugin.ViewerMappingHelper.GetFullContentMapping(sourceBaseDir);
            return ret;
        }
    }
}
