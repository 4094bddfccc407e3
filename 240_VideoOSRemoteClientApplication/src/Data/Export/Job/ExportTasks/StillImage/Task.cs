/*
 * Provides the still-image export task: CreateExporter supplies StillImage exporters that all
 * report into the job's still-image result collection, and Progress averages progress over the
 * job's devices.
 */
using System;

using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.StillImage
{
    internal class Task : ExportTaskBase
    {
        private ExportResultCollection _exportResult;

        public override bool SupportNoVideoData
        {
            get { return false; }
        }

        public override double Progress
        {
            get 
            {
                // An empty device list yields 0, which avoids dividing by zero below.
                if (ExportJobData.ExportDeviceInformations.Count == 0)
                    return 0.0;

                double currentProgress = 0.0;

                // Here (index-1) devices count as complete at 100 each. Example: 3 devices, index
                // 2, exporter at 40 gives (100+40)/3 ≈ 46.7, returned as 46.
                if (_currentExportIndex > 1)
                    currentProgress = (_currentExportIndex-1) * 100;

                Exporter exporter = _currentExporter as Exporter; 
                if (exporter != null)
                    currentProgress += exporter.CurrentProgress;

                currentProgress /= ExportJobData.ExportDeviceInformations.Count;

                return (int)currentProgress; 
            }
        }
        #region Constructors

        public Task(ExportJobData exportJobData, ControllerManager controllerManager, ExportCreator exporterFactory)
            : base(exportJobData, controllerManager, exporterFactory)
        {
            _exportResult = exportJobData.StillImageExportResultCollection;
        }
        #endregion Constructors
        protected override IFormatExporter CreateExporter(ExportDeviceInformation deviceInformation)
        {
            // Each exporter shares this task's result collection.
            return _exporterFactory.GetStillImageExporter(deviceInformation, ExportJobData, _controllerManager, _exportResult);
        }
    }
}
