/*
 * Opens the evidence-lock dialogs for creating, updating and deleting entries through the injected
 * dialog controller. The three Process methods pack their arguments into create, update or delete
 * parameters and show a ProcessDialogModel built from the same server configuration, command
 * controller and dialog controller. The two Show methods build a CreateEditDialogViewModel that is
 * handed this manager. Every method reads the dialog result the same way: only an explicit false
 * is reported as false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.Controllers;
using VideoOS.UI.Common.Managers;

namespace VideoOS.RemoteClient.Application.Components.EvidenceLock
{
    class EvidenceLockManager : IEvidenceLockManager
    {
        /// <summary>
        /// Injected once and shared by every dialog this manager opens; nothing here checks them
        /// for null.
        /// </summary>
        private readonly IDialogController _dialogController;
        private readonly IServerConfiguration _serverConfiguration;
        private readonly IServerCommandController _serverCommandController;
        private readonly IDateTime _dateTime;
        private readonly IHelpManager _helpManager;

        public EvidenceLockManager(
            IDialogController dialogController,
            IServerConfiguration serverConfiguration,
            IServerCommandController serverCommandController,
            IDateTime dateTime,
            IHelpManager helpManager)
        {
            _dialogController = dialogController;
            _serverConfiguration = serverConfiguration;
            _serverCommandController = serverCommandController;
            _dateTime = dateTime;
            _helpManager = helpManager;
        }

        /// <summary>
        /// The dialog receives autoCloseOnSuccess unchanged along with the parameters, and the
        /// method returns once ShowDialog returns.
        /// </summary>
        public bool ProcessCreate(IWindowContext windowContext, bool autoCloseOnSuccess, string headline, string description, DateTime timeStart, DateTime timeEnd, DateTime retentionExpire, RetentionOption retentionOption, IEnumerable<Guid> deviceIds)
        {
            var processParams = new CreateProcessParams(headline, description, timeStart, timeEnd, retentionExpire, retentionOption, deviceIds);
            var result = _dialogController.ShowDialog(new ProcessDialogModel(_serverConfiguration, _serverCommandController, _dialogController, processParams, autoCloseOnSuccess), windowContext);
            // A null result, such as from a dialog closed with no result set, counts as true. So
            // true gives true, null gives true, and only false gives false.
            return result == true || result == null;
        }

        public bool ProcessUpdate(IWindowContext windowContext, bool autoCloseOnSuccess, MarkedData originalMarkedData, string headline, string description, DateTime timeStart, DateTime timeEnd, DateTime retentionExpire, RetentionOption retentionOption, IEnumerable<Guid> deviceIds)
        {
            var processParams = new UpdateProcessParams(originalMarkedData, headline, description, timeStart, timeEnd, retentionExpire, retentionOption, deviceIds);
            var result = _dialogController.ShowDialog(new ProcessDialogModel(_serverConfiguration, _serverCommandController, _dialogController, processParams, autoCloseOnSuccess), windowContext);
            return result == true || result == null;
        }

        public bool ProcessDelete(IWindowContext windowContext, bool autoCloseOnSuccess, IEnumerable<MarkedData> markedDatas)
        {
            // Several entries are passed together in one parameter object, so a single dialog
            // handles the whole deletion.
            var processParams = new DeleteProcessParams(markedDatas);
            var result = _dialogController.ShowDialog(new ProcessDialogModel(_serverConfiguration, _serverCommandController, _dialogController, processParams, autoCloseOnSuccess), windowContext);
            return result == true || result == null;
        }

        public bool ShowCreateDialog(IWindowContext windowContext, DateTime intervalBegin, DateTime intervalEnd, Func<AddDevicesFunc, object> searchFactory, IEnumerable<Camera> initialCameras)
        {
            var dlg = new CreateEditDialogViewModel(_dialogController, this, _dateTime, _helpManager, new VideoOS.UI.Common.WPF.Timeline.InterfaceData.TimeInterval(intervalBegin, intervalEnd), searchFactory);
            // Select is called on initialCameras, so it must not be null. Each camera is converted
            // and added before the dialog is shown, so it starts with those devices listed.
            foreach(var d in initialCameras.Select(c => CameraViewModel.FromCamera(c)))
                dlg.EvidenceLockEntry.DeviceCollection.Add(d);

            var result = _dialogController.ShowDialog(dlg, "Create", windowContext);

            return result == true || result == null;
        }

        public bool ShowEditDialog(IWindowContext windowContext, MarkedData originalMarkedData, Func<AddDevicesFunc, object> searchFactory)
        {
            // Unlike create, this constructor takes the server configuration and the original
            // entry instead of a time interval, and it is shown under "Update" rather than
            // "Create".
            var dlg = new CreateEditDialogViewModel(_dialogController, this, _serverConfiguration, _dateTime, _helpManager, originalMarkedData, searchFactory);

            var result = _dialogController.ShowDialog(dlg, "Update", windowContext);

            return result == true || result == null;
        }
    }
}
