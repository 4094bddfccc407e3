/*
 * Declares the export dialog's persistence and prompting. LoadExportData returns export data,
 * PersistExportData stores it, and ShowMessagebox shows a message box and returns the button that
 * was chosen.
 */
using System.IO;
using System;
using System.Text;
using System.Xml;
using Autofac;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Configuration.LocalSettings;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks;
using static VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.MediaDataInspector;
using VideoOS.RemoteClient.Application.Utility;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.Common.Definition;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;

namespace VideoOS.RemoteClient.Application.UI.Export
{
    /// <summary>
    /// Implemented by <see cref="ExportDialogHelper"/>.
    /// </summary>
    public interface IExportDialogHelper
    {
        ExportData LoadExportData();

        WpfMessageBoxResult ShowMessagebox(string text, string caption, WpfMessageBoxButton button, WpfMessageBoxImage image);

        /// <summary>
        /// This takes the IExportData interface, while LoadExportData returns the concrete
        /// ExportData, so any implementation of the interface can be stored.
        /// </summary>
        void PersistExportData(IExportData exportData);
    }
}
