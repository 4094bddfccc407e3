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
    /// <summary>
    /// Implemented by <see cref="ExportManager"/>.
    /// </summary>
    public interface IExportManager
    {
        void ClearExportData(bool notify);

        event EventHandler ExportStartedEvent;

        bool IsExportOptionEnabled { get; }

        IEnumerable<AddToExportResult> AddToExport([NotNull] IList<Device> devices, DateTime startTime, DateTime endTime);

        IEnumerable<AddToExportResult> AddToExport([NotNull] IList<(Device, TimeInterval)> itemsToExport);

        void NavigateToExportWorkSpace();

        void ShowExportJobDetailsDialog(ExportDetails exportDetails, bool showRestoreExportList, Func<bool> restoreExportListFunc, System.Windows.Window ownerWindow);

        void RestoreExportData([NotNull] ExportData exportData);

        IEnumerable<AddToExportResult> AddSelectedViewItemsToExport([NotNull] IWorkroom workroom, bool keepSelected);

        AddToExportResult TryAddInterval(ExportSettings settings, TimeInterval interval);

        ExportData GetExportData();

        // The export plug-in's (120) workspace follows the export data and its added intervals through these.
        event EventHandler<ExportSettingsAddIntervalEventArgs> ExportSettingsAddIntervalEvent;

        void UpdateExportDataDefaultTimeInterval([NotNull] IWorkroom workroom);

        event EventHandler ExportDataChangedEvent;

        bool IsEncryptionValidForExport();

        void FireExportStarted();
    }
}
