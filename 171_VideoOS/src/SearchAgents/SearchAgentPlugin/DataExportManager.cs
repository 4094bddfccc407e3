using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using VideoOS.Platform.Client;
using VideoOS.Platform.Messaging;

namespace VideoOS.SearchAgents.SearchAgentPlugin
{
    /// <summary>
    /// Handle post-process after the export has been completed.
    /// 
    /// The purpose of the ExportManager is to have a common handling of exports
    /// and the assemblies to include in it.
    /// </summary>
    class DataExportManager : ExportManager
    {
        public DataExportManager(ExportParameters exportParameters) : base(exportParameters)
        {
        }

        public override void ExportStarting()
        {
        }

        public override void ExportFailed()
        {
        }

        public override void ExportCancelled()
        {
        }

        public override void ExportComplete()
        {
        }

        /// <summary>
        /// Reports the export as already done, with Progress at 100 and no error message. The
        /// plugin adds only its own files, so it has no export work of its own to track.
        /// </summary>
        public override bool ExportPerformed
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Returning true makes the client copy this plugin's files into each export.
        /// </summary>
        public override bool IncludePluginFilesInExport
        {
            get
            {
                return true;
            }
        }

        public override int Progress
        {
            get
            {
                return 100;
            }
        }

        public override string LastErrorMessage
        {
            get
            {
                return string.Empty;
            }
        }
    }
}
