using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using VideoOS.Platform;
using VideoOS.Platform.Util;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks;
using VideoOS.RemoteClient.Application.Data.Export.Validation;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.RemoteClient.Application.UI.Export;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.Shared;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;
using TimeInterval = VideoOS.Platform.Util.TimeInterval;

namespace VideoOS.RemoteClient.Application.Managers.Export
{
    /// <summary>Manage the exports for the Remote Client</summary>
    public class ExportManager : IExportManager
    {
        /// <summary>
        /// Constructor for the export manager.
        /// </summary>
        /// <param name="controllerManager">               A reference of the controller manager.</param>
        /// <exception cref="ArgumentNullException">Thrown when one or more required arguments are null.</exception>
        internal ExportManager([NotNull] IControllerManager controllerManager)
        {
            // Rejects a null manager before it is stored, so later members can use
            // _controllerManager without checking.
            controllerManager.NullCheck();

            _controllerManager = controllerManager;

        }

        /// <summary>
        /// Event is fired after export has been started (or tried to be started)
        /// </summary>
        public event EventHandler ExportStartedEvent;

        /// <summary>
        /// Show the export job details dialog.
        /// </summary>
        /// <param name="exportDetails">   The export details.</param>
        /// <param name="showRestoreExportList"> flag to indicate if the restore export list should be shown</param>
        /// <param name="restoreExportListFunc"> func to delegate "action" of restoring export list</param>
        /// <param name="ownerWindow">The owner window. This will prevent weird effects with the dialogs.</param>
        public void ShowExportJobDetailsDialog(ExportDetails exportDetails, bool showRestoreExportList, Func<bool> restoreExportListFunc, System.Windows.Window ownerWindow)
        {
            var exportJobDetailsViewModel = new ExportJobDetailsViewModel(exportDetails, showRestoreExportList, restoreExportListFunc);
            var exportJobDetailWindow = new ExportJobDetailsWindow
            {
                DataContext = exportJobDetailsViewModel,
                Owner = ownerWindow
            };
            exportJobDetailWindow.ShowDialog();
        }

        /// <summary>
        /// This event is called when 'export related' selection is changed while in playback - i.e. adding an interval to the export list
        /// </summary>
        public event EventHandler<ExportSettingsAddIntervalEventArgs> ExportSettingsAddIntervalEvent;

        /// <summary>Navigate to export workspace.</summary>
        public void NavigateToExportWorkSpace()
        {
            // Ask main window manager to change workspace shown to export selection.
            foreach (Item item in ClientControl.Instance.GetWorkSpaceItems())
            {
                // Only the first workspace with the export id is shown; if none matches, the shown
                // workspace is left as it is.
                if (item.FQID.ObjectId == WorkSpaceController.WsExportWorkSpaceId)
                {
                    ClientControl.Instance.ShownWorkSpace = item;
                    break;
                }
            }
        }

        /// <summary>
        /// Tries to add <paramref name="interval"/> to the <paramref name="settings"/> if it doesn't already exist
        /// </summary>
        /// <param name="settings">Export settings to be added to</param>
        /// <param name="interval">Interval to be added</param>
        /// <returns>Returns <see cref="AddToExportResult"/> containing info about the operation and given parameters</returns>
        public AddToExportResult TryAddInterval(ExportSettings settings, TimeInterval interval)
        {
            AddToExportResult result = new AddToExportResult { Item = settings, Interval = interval };

            // Cancel export if 'export licence' is not available
            if (settings.ExportDeviceSetting != null && !ExportSelectionHelper.ExportIsAllowed(settings.ExportDeviceSetting.DeviceId))
            {
                result.Status = AddToExportStatus.PermissionDenied;
                return result;
            }

            // Add them to the export list
            if (GetExportData().TryAddInterval(settings, interval))
            {
                //Fire event to notify
                ExportSettingsAddIntervalEvent?.Invoke(this, new ExportSettingsAddIntervalEventArgs(settings, interval));

                result.Status = AddToExportStatus.Success;
            }
            else
            {
                result.Status = AddToExportStatus.AlreadyAdded;
            }

            return result;
        }

        private readonly IControllerManager _controllerManager;
        private ExportData _exportData;

        /// <summary>Gets the export data.</summary>
        ///
        /// <returns>The export data.</returns>
        public ExportData GetExportData()
        {
            // Built lazily on first use, and rebuilt after ClearExportData sets the field to null.
            if (_exportData == null)
            {
                _exportData = new ExportData();

                XmlDocument exportXmlDocument = ExportDataHelper.GetXmlSettingsDocument(_controllerManager.ApplicationController);
                if (exportXmlDocument != null)
                {
                    ExportDataHelper.ReadFromXmlSettingsDocument(_exportData, exportXmlDocument);
                }

                // Client profiles are applied after the stored XML settings, so profile values
                // take precedence over stored ones.
                ClientProfileHelper.ApplyClientProfiles(_controllerManager.ApplicationController.OptionManager, _exportData);

                //ensure default export name based on default client profile value
                _exportData.BaseExportName = null;
            }

            return _exportData;
        }

        /// <summary>
        /// Updates the exportdata default time interval based on the current timeline mode
        /// </summary>
        public void UpdateExportDataDefaultTimeInterval([NotNull] IWorkroom workroom)
        {
            workroom.NullCheck();
            // Throws if GetExportData has not yet created the export data, or it was cleared.
            _exportData.NullCheck();

            if (workroom.TimelineState.Mode == global::VideoOS.RemoteClient.Application.Controllers.TimelineState.TimelineSelectionModeType.TimelineSelectionModeEnabled)
            {
                // In playback the default interval copies the timeline selection.
                _exportData.DefaultTimeInterval = new TimeInterval(workroom.TimelineState.Interval.BeginTime, workroom.TimelineState.Interval.EndTime);
            }
            else
            {
                // Outside playback it starts at the browse time and lasts one hour, e.g. a browse
                // time of 10:00 gives 10:00 to 11:00.
                _exportData.DefaultTimeInterval = new TimeInterval(workroom.BrowseController.BrowseTime, TimeSpan.FromHours(1));
            }
        }

        /// <summary>Event queue for all listeners interested in ExportDataChangedEvent events.</summary>
        public event EventHandler ExportDataChangedEvent;

        /// <summary>Restore export data.</summary>
        ///
        /// <param name="exportData">Information describing the export.</param>
        public void RestoreExportData([NotNull] ExportData exportData)
        {
            exportData.NullCheck();

            // Replaces the current data wholesale, then tells listeners to re-read it.
            _exportData = exportData;
            ExportDataChangedEvent?.Invoke(this, EventArgs.Empty);
        }


        /// <summary>
        /// Adds a lookup of <see cref="Device"/> and <see cref="TimeInterval"/> to the ExportData
        /// </summary>
        /// <param name="itemsToExport">Lookup of <see cref="Device"/> and <see cref="TimeInterval"/></param>
        public IEnumerable<AddToExportResult> AddToExport([NotNull] IList<(Device, TimeInterval)> itemsToExport)
        {
            itemsToExport.NullCheck();

            List<AddToExportResult> results = new List<AddToExportResult>();
            // Each pair gets its own ExportSettings, and results keep the input order with one
            // entry per pair, including denied and duplicate ones.
            foreach ((Device device, TimeInterval timeInterval) in itemsToExport)
            {
                ExportSettings exportSettings = new ExportSettings
                {
                    ExportDeviceSetting = new ExportDeviceSetting(device)
                };

                results.Add(TryAddInterval(exportSettings, timeInterval));
            }

            return results;
        }

        /// <summary>
        /// Adds a lookup of <see cref="Device"/> and <see cref="TimeInterval"/> to the ExportData
        /// </summary>
        /// <param name="devices">List of <see cref="Device"/>s to export for the specified <see cref="TimeInterval"/></param>
        /// <param name="startTime">Start time to use for all <see cref="TimeInterval"/>s</param>
        /// <param name="endTime">End time to use for all <see cref="TimeInterval"/>s</param>
        public IEnumerable<AddToExportResult> AddToExport([NotNull] IList<Device> devices, DateTime startTime, DateTime endTime)
        {
            devices.NullCheck();
            
            // Every device shares the same start and end; the list is built eagerly so the
            // overload runs now.
            return AddToExport(devices.Select(x => (x, new TimeInterval(startTime, endTime))).ToList());
        }


        /// <summary>Adds samples from viewitems in the workareas that are selected.</summary>
        /// <param name="workroom">             The controller to send the viewitem to.</param>
        /// <param name="keepSelected">		True to keep selected (rather than clearing out any existing selections).
        /// 							    @remarks First selection is sent in exclusive now to prevent repeated addition of previously added items </param>
        /// <exception cref="InvalidOperationException">Thrown if a supplied viewitem has not been initialized.</exception>
        /// <exception cref="ArgumentNullException">Thrown when one or more required arguments are null.</exception>
        public IEnumerable<AddToExportResult> AddSelectedViewItemsToExport([NotNull] IWorkroom workroom, bool keepSelected)
        {
            workroom.NullCheck();

            List<AddToExportResult> results = new List<AddToExportResult>();

            IWindowManager windowManager = _controllerManager.MultiWindowController.GetGlobalSelectedWindowManager();
            if (windowManager != null)
            {
                IDetachedWindowManager detachedWindowManager = windowManager as IDetachedWindowManager;
                // A linked detached window reads its selection from the main window manager.
                if (detachedWindowManager != null && detachedWindowManager.IsLinkedWindow)
                {
                    windowManager = _controllerManager.MultiWindowController.MainUIWindowManager;
                }

                // Only playback has an interval to add; in any other mode, or with no selected
                // window, an empty list comes back.
                if (workroom.TimelineState.Mode == global::VideoOS.RemoteClient.Application.Controllers.TimelineState.TimelineSelectionModeType.TimelineSelectionModeEnabled)
                {
                    // The timeline interval is converted to UTC before it is compared with or
                    // added to the export list.
                    TimeInterval timeInterval = TimeIntervalExtensions.ToTimeInterval(workroom.TimelineState.Interval).ToUniversalTime();
                    foreach (ExportSettings exportSettings in ExportSettingsFactory.GetSelected(windowManager,
                            keepSelected))
                    {
                        // Goes through the export manager reached from the chosen window manager,
                        // not necessarily this instance.
                        results.Add(windowManager.ControllerManager.ApplicationController.ExportManager.TryAddInterval(exportSettings, timeInterval));
                    }
                }
            }

            return results;
            
        }

        /// <summary>
        /// Determines if the current <see cref="ExportData"/> is valid for a non FIPS-enabled client.
        /// </summary>
        public bool IsEncryptionValidForExport()
        {
            // Throws if the export data has not been created yet.
            return ValidateEncryptionStrength.IsEncryptionStrengthValidForExport(_exportData.SmartClientPlayerFormatData.EncryptionStrength);
        }

        /// <summary>
        /// Clears the current <see cref="ExportData"/>, and optionally sends <see cref="ExportDataChangedEvent"/>.
        /// </summary>
        /// <param name="notify"></param>
        public void ClearExportData(bool notify)
        {
            // The next GetExportData call reloads from the settings XML and client profiles.
            _exportData = null;
            if (notify)
            {
                ExportDataChangedEvent?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Notifies subscribers that an export has been started, but not finished.
        /// </summary>
        public void FireExportStarted()
        {
            ExportStartedEvent?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Determines if the export functionality is available
        /// </summary>
        public bool IsExportOptionEnabled
        {
            get
            {
                // Needs the Export option plus at least one of the specific export options, and
                // the workspace not hidden by an offline project.
                if (IsAvailable(OptionId.Export))
                {
                    if (IsAvailable(OptionId.ReverseExport) ||
                        IsAvailable(OptionId.PerformExport) ||
                        IsAvailable(OptionId.RestoreExport) ||
                        IsAvailable(OptionId.ExportLogin))
                    {
                        return !OfflineHideExportWorkspace;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// An option that is missing or not an EnumOption counts as available; only an explicit
        /// Disabled turns it off.
        /// </summary>
        private bool IsAvailable(OptionId optionId)
        {
            EnumOption option = _controllerManager.ApplicationController.OptionManager.GetOption(optionId) as EnumOption;
            if (option != null && (OptionAvailable)option.Value == OptionAvailable.Unavailable) return false;
            return true;
        }

        /// <summary>
        /// Identifies the export properties in an offline project; CreatePropertiesForProjectFile
        /// writes this id and the getter reads it, so both must stay the same.
        /// </summary>
        internal static readonly Guid ExportPropertiesId = new Guid("cdf48a06-f6b4-4704-9ba6-e5beb1945692");
        internal static readonly string HideExportWorkspacePropertiesKey = "HideExportWorkspace";

        /// <summary>
        /// Determines if Export Workspace should be shown in offline project
        /// </summary>
        private bool? _offlineHideExportWorkspace;
        private bool OfflineHideExportWorkspace
        {
            get
            {
                // Computed once and cached, so later changes to the offline state or project
                // properties are not seen.
                if (_offlineHideExportWorkspace == null)
                {
                    if (Application.ControllerManager.ApplicationController.IsOffline)
                    {
                        var exportProperty = _controllerManager.ApplicationController.OfflineManager.GetExportProperty(ExportPropertiesId);

                        // A missing property or a value that is not "True" or "False" leaves the
                        // workspace shown.
                        if (exportProperty != null &&
                            bool.TryParse(exportProperty.GetProperty(HideExportWorkspacePropertiesKey), out var hide))
                        {
                            _offlineHideExportWorkspace = hide;
                            return _offlineHideExportWorkspace.Value;
                        }
                    }

                    _offlineHideExportWorkspace = false;
                }
                return _offlineHideExportWorkspace.Value;
            }
        }

        internal static ExportProperties CreatePropertiesForProjectFile(bool hideExportWorkspace)
        {
            var exportProperty = new ExportProperty();
            // Written with bool.ToString so bool.TryParse can read it back.
            exportProperty.SetProperty(HideExportWorkspacePropertiesKey, hideExportWorkspace.ToString());
            return new ExportProperties
            {
                Id = ExportPropertiesId,
                ExportProperty = exportProperty
            };
        }
    }
}
