using System;
using System.Collections.Generic;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.Common;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.StillImage
{
    /// <summary>
    /// This is the Export Task to Export Still Image
    /// </summary>
    internal class StillImageExportTask : ExportTaskBase
    {
        private readonly ExportResultCollection _exportResult;
        private readonly List<string> _exportPaths;

        /// <summary>
        /// This task does not support devices without video data.
        /// </summary>
        public override Boolean SupportNoVideoData => false;

        ///<inheritdoc/>
        public override double Progress
        {
            // Each device counts as 100 points. For example, with 4 devices, _currentExportIndex 3
            // and the current exporter at 50: (2 × 100 + 50) / 4 = 62.5, returned as 62.
            get
            {
                if (ExportJobData.ExportDeviceInformations.Count == 0)
                {
                    return 0;
                }

                double progress = 0;

                //Amount of finished exporters
                if (_currentExportIndex > 1)
                {
                    //-1 because it should not count -current- index,  it hasn't be done yet...
                    progress = (_currentExportIndex - 1) * 100;
                }

                // Only a StillImageExporter reports partial progress for the device in work.
                if (_currentExporter is StillImageExporter currentExporter)
                {
                    //Amount of progress left of currently exporting exporter.
                    progress += currentExporter.CurrentProgress;
                }

                //Divide by amount of exporstarts because its not real progress at this point.
                progress = progress / ExportJobData.ExportDeviceInformations.Count;

                return (int)progress;
            }
        }

        public StillImageExportTask(
            [NotNull] ExportJobData exportJobData,
            [NotNull] IControllerManager controllerManager,
            [NotNull] ExportCreator exporterFactory)
            : base(exportJobData, controllerManager, exporterFactory)
        {
            exportJobData.NullCheck();
            _exportResult = exportJobData.StillImageExportResultCollection;
            // One list per task, shared by all of its exporters, so folder uniqueness covers every
            // device in the job.
            _exportPaths = new List<string>();
        }

        #region override ExportTaskBase

        protected override IFormatExporter CreateExporter(ExportDeviceInformation deviceInformation)
        {
            return _exporterFactory.GetStillImageExporter(deviceInformation, ExportJobData, _controllerManager, _exportResult, _exportPaths);
        }

        #endregion
    }
}
