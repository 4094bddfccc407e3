/*
 * Extends the plug-in exporter with lifecycle callbacks: starting, cancelled, failed, and complete
 * with an int result. It also exposes the progress, the last error message and the list of export
 * properties.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.DRARIVEL.Manager;
using VideoOS.Platform.Data;

namespace VideoOS.RemoteClient.Application.DRARIVEL
{
    /// <summary>
    /// Implemented by <see cref="PlatformDatabaseExporter"/>.
    /// </summary>
    public interface IDataExporter : Common.Plugin.IExporter
    {
        void ExportStarting();

        void ExportCancelled();

        void ExportFailed();

        string LastErrorMessage { get; }

        void ExportComplete(int result);

        /// <summary>
        /// Progress is a plain int, like the result handed to ExportComplete.
        /// </summary>
        int Progress { get; }

        List<ExportProperties> ExportProperties { get; }
    }
}
