/*
 * Records PTZ preset changes (add, rename, reposition, delete) to two logging channels for the
 * device's server. Each of the four methods has the same shape. It gets the login token for the
 * device's server and asks the log service manager for that server's preset-management logger.
 * When a logger exists, it writes an entry with the device and recorder identifiers, their names,
 * the local time and the preset name. It then builds a typed audit body and passes it to the audit
 * log service manager. The only shared state is the controller manager supplied at construction.
 */
using System;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;
using VideoOS.Shared.ServerAPI;
using VideoOS.RemoteClient.Application.Managers.AuditLog.ServerLogBodies;


namespace VideoOS.RemoteClient.Application.UI.PtzPresets
{
    internal class AuditLogPresets
    {
        /// <summary>
        /// Source of the server command controller and both log service managers; every method
        /// reads it on each call rather than caching loggers.
        /// </summary>
        [NotNull]
        protected readonly IControllerManager _controllerManager;

        internal AuditLogPresets([NotNull] IControllerManager controllerManager)
        {
            // The argument goes through NullCheck before it is kept, and the methods below
            // dereference it without further checks.
            controllerManager.NullCheck();
            _controllerManager = controllerManager;
        }

        internal void AddPtzPreset(Device device, Guid ptzPresetId, string ptzPresetName)
        {
            // The login token for the device's server is passed as the first argument of the
            // logger call.
            string packageName = _controllerManager.ServerCommandController.GetLoginToken(device.ServerId);
            var logger = _controllerManager.ApplicationController.LogServiceManager.GetPtzPresetsManageLogger(device.ServerId);
            // A server may have no preset-management logger; that entry is skipped, but the audit
            // body below is still sent.
            if (logger != null)
            {
                // DateTime.Now stamps the entry with local time at the moment of the call.
                logger.AddPtzPreset(packageName, device.DeviceId.ToString(),
                device.Name, device.Recorder.RecorderId.ToString(), device.Recorder.Name, DateTime.Now, ptzPresetName);
            }

            // The audit body carries the device and recorder names and the server id, but not the
            // recorder id used in the logger entry above.
            var body = new AuditServerLogsBodyAddPtzPreset(device.DeviceId.ToString(), device.Name, device.Recorder.Name, ptzPresetName,
                device.ServerId);
            _controllerManager.ApplicationController.AuditLogServiceManager.LogMessage(body);
        }

        /// <summary>
        /// Same flow as AddPtzPreset, using the rename logger call and audit body.
        /// </summary>
        internal void UpdatePtzPresetName(Device device, Guid ptzPresetId, string ptzPresetName)
        {
            string packageName = _controllerManager.ServerCommandController.GetLoginToken(device.ServerId);
            var logger = _controllerManager.ApplicationController.LogServiceManager.GetPtzPresetsManageLogger(device.ServerId);
            if (logger != null)
            {
                logger.UpdatePtzPresetName(packageName, device.DeviceId.ToString(),
                device.Name, device.Recorder.RecorderId.ToString(), device.Recorder.Name, DateTime.Now, ptzPresetName);
            }

            var body = new AuditServerLogsBodyUpdatePtzPresetName(device.DeviceId.ToString(), device.Name, device.Recorder.Name, ptzPresetName,
                device.ServerId);
            _controllerManager.ApplicationController.AuditLogServiceManager.LogMessage(body);
        }

        /// <summary>
        /// Same flow as AddPtzPreset, for a change to the preset's stored position.
        /// </summary>
        internal void UpdatePtzPresetPosition(Device device, Guid ptzPresetId, string ptzPresetName)
        {
            string packageName = _controllerManager.ServerCommandController.GetLoginToken(device.ServerId);
            var logger = _controllerManager.ApplicationController.LogServiceManager.GetPtzPresetsManageLogger(device.ServerId);
            if (logger != null)
            {
                logger.UpdatePtzPresetPosition(packageName, device.DeviceId.ToString(),
                device.Name, device.Recorder.RecorderId.ToString(), device.Recorder.Name, DateTime.Now, ptzPresetName);
            }

            var body = new AuditServerLogsBodyUpdatePtzPresetPosition(device.DeviceId.ToString(), device.Name, device.Recorder.Name, ptzPresetName,
                device.ServerId);
            _controllerManager.ApplicationController.AuditLogServiceManager.LogMessage(body);
        }

        /// <summary>
        /// Same flow as AddPtzPreset, for removing the preset.
        /// </summary>
        internal void DeletePtzPreset(Device device, Guid ptzPresetId, string ptzPresetName)
        {
            string packageName = _controllerManager.ServerCommandController.GetLoginToken(device.ServerId);
            var logger = _controllerManager.ApplicationController.LogServiceManager.GetPtzPresetsManageLogger(device.ServerId);
            if (logger != null)
            {
                logger.DeletePtzPreset(packageName, device.DeviceId.ToString(),
                device.Name, device.Recorder.RecorderId.ToString(), device.Recorder.Name, DateTime.Now, ptzPresetName);
            }

            var body = new AuditServerLogsBodyDeletePtzPreset(device.DeviceId.ToString(), device.Name, device.Recorder.Name, ptzPresetName,
                device.ServerId);
            _controllerManager.ApplicationController.AuditLogServiceManager.LogMessage(body);
        }
    }
}
