/*
 * Describes the inputs of an export: log type, language, a settable time range and the filters to
 * apply.
 */
using System;
using System.Collections.ObjectModel;
using VideoOS.LogServer.Communication.LogReaderServiceReference;

namespace VideoOS.LogViewer.UI.ViewModels
{
    internal interface IExportLoglines
    {
        LogType LogType { get; }

        String Language { get; }

        DateTime FromTime { get; set; }

        DateTime ToTime { get; set; }

        ObservableCollection<Filter> Filters { get; set; }
    }
}
