using System;
using VideoOS.RemoteClient.Application.Data.Export;

namespace VideoOS.RemoteClient.Application.UI.Export
{
    /// <summary>
    /// The export panel's data view: the export it edits and whether it may start; implemented by
    /// <see cref="SimplifiedExportPanelViewModel"/>.
    /// </summary>
    public interface IExportPanelDataViewModel : IDisposable
    {
        IExportData ExportData { get; }

        bool IsExportDataValid { get; }

        bool CheckExportDataAvailability();

        void Revalidate();
    }
}
