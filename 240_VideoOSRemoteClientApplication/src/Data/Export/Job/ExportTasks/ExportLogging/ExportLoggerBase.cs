using System.Collections.Generic;
using System.Linq;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.Common;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.ExportLogging
{
    /// <summary>
    /// This abstract class encapsulates all logging that can be done as a result of an Export.
    /// Which log entries to implement is decided by the implementers
    /// </summary>
    internal abstract class ExportLoggerBase
    {
        /// <summary>
        /// Initialize must be called before any log call, since these fields are only set there.
        /// </summary>
        protected IControllerManager _controllerManager;
        protected Platform.Util.TimeInterval _timeInterval;
        protected bool _encryptedDatabase;
        readonly List<Device> _devices = new List<Device>();

        protected abstract void LogStarted(Device device);

        protected abstract void LogCancelled(Device device);

        protected abstract void LogFailed(Device device);

        protected abstract void LogCompleted(Device device);

        public void Initialize([NotNull] IControllerManager controllerManager, [NotNull] ExportJobData exportJobdata)
        {
            controllerManager.NullCheck();
            exportJobdata.NullCheck();

            _controllerManager = controllerManager;
            // One time interval covers the whole export, so every device entry carries the same
            // span.
            _timeInterval = exportJobdata.ExportData.GetEntireTimeInterval();
            _encryptedDatabase = exportJobdata.ExportData.SmartClientPlayerFormatData.EncryptData;
        }

        /// <summary>
        /// Add (one) device included in the export.
        /// Calling this method for a single device more than once makes no sense from a logging perspective, but it should not cause any formal errors.
        /// </summary>
        public void Add(Device device)
        {
            // Null devices are ignored; duplicates are kept and so are logged once per time added.
            if (device != null)
                _devices.Add(device);
        }

        /// <summary>
        /// Log all devices as started (all devices previously added)
        /// </summary>
        public void ExportStarted()
        {
            foreach (Device device in _devices)
                LogStarted(device);
        }

        /// <summary>
        /// Log all device as cancelled (all devices previously added)
        /// </summary>
        public void ExportCancelled()
        {
            foreach (Device device in _devices)
                LogCancelled(device);
        }

        /// <summary>
        /// Log given device as successfully exported - device must have previously been added
        /// </summary>
        /// <param name="device">Device that has been exported</param>
        public void ExportCompleted(Device device)
        {
            // Devices that were never added are silently ignored rather than reported.
            if (device != null && _devices.Contains(device))
                LogCompleted(device);
        }

        /// <summary>
        /// Log given device as failed export  - device must have previously been added
        /// </summary>
        /// <param name="device">Device that has been exported</param>
        public void ExportFailed(Device device)
        {
            // Same rule as completion: only devices added earlier are logged as failed.
            if (device != null && _devices.Contains(device))
                LogFailed(device);
        }
    }
}
