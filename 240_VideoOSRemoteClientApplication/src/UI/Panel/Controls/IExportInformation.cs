/*
 * Declares only Close, so code that holds this interface can close the export form and reach
 * nothing else on it.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using System.Resources;
using System.Xml;
using VideoOS.Utilities.OnlineHelp;
using VideoOS.Shared.ServerAPI;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.CommonUtility.Plugin;
using VideoOS.DBExporterClient;
using VideoOS.RemoteClient.Application.Common.ViewerPlugin;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.UI.Panel.Controls
{
    /// <summary>
    /// Implemented by <see cref="ExportDatabaseForm"/>.
    /// </summary>
    public interface IExportInformation
    {
        /// <summary>
        /// The interface fixes no return value or event for closing, so callers cannot learn from
        /// it when closing has finished.
        /// </summary>
        void Close();
    }
}
