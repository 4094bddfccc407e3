/*
 * Holds the time range, per-item export settings, destination folder and free-form parameters for
 * one export run. All of these are fixed at construction except the parameter dictionary's
 * contents and the three format flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.RemoteClient.Application.Data.Export;

namespace VideoOS.RemoteClient.Application.Common.Plugin
{
    public class ExporterSettings : IExporterSettings
    {
        private readonly DateTime _beginTime;
        private readonly DateTime _endTime;
        private readonly ICollection<ExportSettings> _exportSettings;
        private readonly String _destinationDirectory;
        private readonly IDictionary<string, object> _parameters;

        public ExporterSettings(DateTime beginTime, DateTime endTime, IEnumerable<IExportSettings> exportSettings, string destinationDirectory)
        {
            _beginTime = beginTime;
            _endTime = endTime;
            // Casts each IExportSettings to the concrete ExportSettings, so any other
            // implementation throws InvalidCastException here; ToArray makes a new array, so later
            // changes to the source sequence do not show through.
            _exportSettings = exportSettings.Select(es => (ExportSettings)es).ToArray();
            _destinationDirectory = destinationDirectory;
            // Starts empty; callers add entries through Parameters, which returns this same
            // dictionary.
            _parameters = new Dictionary<string, object>();
        }

        public DateTime BeginTime { get { return _beginTime; } }

        public DateTime EndTime { get { return _endTime; } }

        public ICollection<ExportSettings> ExportSettings { get { return _exportSettings; } }

        public string DestinationDirectory { get { return _destinationDirectory; } }

        public IDictionary<string, object> Parameters { get { return _parameters; } }

        public bool ExportingStillImages { set; get; }

        public bool ExportingVideoClip { set; get; }

        public bool ExportingSmartClientPlayerFormat { get; set; }
    }
}
