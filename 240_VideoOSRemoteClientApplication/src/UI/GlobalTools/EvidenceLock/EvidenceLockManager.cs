/*
 * Opens the evidence lock dialogs over a caller-supplied owner window. Create, update and delete
 * each pack their arguments into a params object. They then wrap it, together with a fresh server
 * configuration and the shared command controller, in an EvidenceLockProgressViewModel and show a
 * modal progress dialog, so each call returns only after that dialog closes. ShowCreateDialog and
 * ShowEditDialog open the edit dialog instead. They pass this manager into its view model, so a
 * submit there can call back into these Process methods, and they report whether the dialog closed
 * with a true result.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using VideoOS.UI.Common.WPF.Timeline.InterfaceData;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.Controllers;
using VideoOS.UI.Common.Managers;
using Window = System.Windows.Window;

namespace VideoOS.RemoteClient.Application.UI.GlobalTools.EvidenceLock
{
    internal class EvidenceLockManager : IEvidenceLockManager
    {
        /// <summary>
        /// Create is called again for every operation and every edit dialog, so none of them shares
        /// a configuration instance.
        /// </summary>
        private readonly IServerConfigurationFactory _serverConfigurationFactory;
        private readonly IServerCommandController _serverCommandController;
        /// <summary>
        /// The clock is not used here and is passed on to the edit dialog's view model.
        /// </summary>
        private readonly IDateTime _dateTime;

        public EvidenceLockManager(IServerConfigurationFactory serverConfigurationFactory, IServerCommandController serverCommandController, IDateTime dateTime)
        {
            _serverConfigurationFactory = serverConfigurationFactory;
            _serverCommandController = serverCommandController;
            _dateTime = dateTime;
        }

        public void ProcessCreate(Window parentWindow, bool autoCloseOnSuccess, string headline, string description, DateTime timeStart, DateTime timeEnd, DateTime retentionExpire, RetentionOption retentionOption, IEnumerable<Guid> deviceIds, Action<Window> windowCreatedButNotShownAction)
        {
            // The start, end and retention values are passed through unchanged, and any checks on
            // them happen beyond this method.
            var paramsHandler = new CreateProcessParams(headline, description, timeStart, timeEnd, retentionExpire, retentionOption, deviceIds);
            var viewModel = new EvidenceLockProgressViewModel(_serverConfigurationFactory.Create(), _serverCommandController, paramsHandler, autoCloseOnSuccess);
            var window = new EvidenceLockProgressDialog(viewModel) { Owner = parentWindow };

            // Only create offers this hook, which lets the caller adjust the window after it is
            // constructed but before ShowDialog blocks.
            windowCreatedButNotShownAction?.Invoke(window);

            // ShowDialog blocks until the user closes the progress dialog, or until the view model
            // closes it when autoCloseOnSuccess applies.
            window.ShowDialog();
        }

        public void ProcessUpdate(Window parentWindow, bool autoCloseOnSuccess, MarkedData originalMarkedData, string headline, string description, DateTime timeStart, DateTime timeEnd, DateTime retentionExpire, RetentionOption retentionOption, IEnumerable<Guid> deviceIds)
        {
            var paramsHandler = new UpdateProcessParams(originalMarkedData, headline, description, timeStart, timeEnd, retentionExpire, retentionOption, deviceIds);
            var viewModel = new EvidenceLockProgressViewModel(_serverConfigurationFactory.Create(), _serverCommandController, paramsHandler, autoCloseOnSuccess);
            var window = new EvidenceLockProgressDialog(viewModel) { Owner = parentWindow };

            window.ShowDialog();
        }

        public void ProcessDelete(Window parentWindow, bool autoCloseOnSuccess, IEnumerable<MarkedData> markedDatas)
        {
            var paramsHandler = new DeleteProcessParams(markedDatas);
            var viewModel = new EvidenceLockProgressViewModel(_serverConfigurationFactory.Create(), _serverCommandController, paramsHandler, autoCloseOnSuccess);
            var window = new EvidenceLockProgressDialog(viewModel) { Owner = parentWindow };

            window.ShowDialog();
        }

        public bool ShowCreateDialog(Window parentWindow, DateTime intervalBegin, DateTime intervalEnd, Func<AddDevicesFunc, object> searchFactory, IEnumerable<Camera> initialCameras)
        {
            // A new lock starts from the interval between intervalBegin and intervalEnd, with no
            // server configuration.
            var dialogModel = new CreateEditDialogViewModel(this, _dateTime, new TimeInterval(intervalBegin, intervalEnd), searchFactory);
            // Each supplied camera is converted and added to the entry's device list before the
            // dialog opens, so it starts out listed; initialCameras must not be null.
            foreach (var preCamera in initialCameras.Select(c => CameraViewModel.FromCamera(c)))
            {
                dialogModel.EvidenceLockEntry.DeviceCollection.Add(preCamera);
            }
            var window = new EvidenceLockEditDialog(dialogModel) { Owner = parentWindow };
            // ShowDialog returns a nullable bool, and null is treated as false. The result is true
            // only when OK was pressed and AttemptSubmit succeeded.
            return window.ShowDialog() ?? false;
        }

        public bool ShowEditDialog(Window parentWindow, MarkedData originalMarkedData, Func<AddDevicesFunc, object> searchFactory)
        {
            // Edit mode takes the original marked data and a server configuration instead of an
            // interval.
            var dialogModel = new CreateEditDialogViewModel(this, _serverConfigurationFactory.Create(), _dateTime, originalMarkedData, searchFactory);
            var window = new EvidenceLockEditDialog(dialogModel) { Owner = parentWindow };
            return window.ShowDialog() ?? false;
        }
    }
}
