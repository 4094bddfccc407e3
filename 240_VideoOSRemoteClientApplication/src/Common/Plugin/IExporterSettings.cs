/*
 * Describes one export run: flags for video clip, still image and Smart Client Player format
 * output, the begin and end time, the destination directory, free-form parameters, and the
 * per-item export settings. Only the three format flags can be set through this interface.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.RemoteClient.Application.Data.Export;

namespace VideoOS.RemoteClient.Application.Common.Plugin
{
    /// <summary>
    /// Implemented by <see cref="ExporterSettings"/>.
    /// </summary>
    public interface IExporterSettings
    {
        bool ExportingVideoClip { get; set; }

        bool ExportingStillImages { get; set; }

        DateTime BeginTime { get; }

        DateTime EndTime { get; }

        string DestinationDirectory { get; }

        IDictionary<string, object> Parameters { get; }

        ICollection<ExportSettings> ExportSettings { get; }

        bool ExportingSmartClientPlayerFormat { get; set; }
    }
}
