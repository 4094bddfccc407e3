/*
 * Declares a disposable factory that builds a search report as a Syncfusion PdfDocument without
 * blocking the caller.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Platform.Data;
using VideoOS.Platform.Search.Results;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.DRARIVELPlugin.Results;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Properties;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Utils;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels.Data;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.Managers;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels.Utility
{
    /// <summary>
    /// What SearchReportPrintFactory offers to the classes that take it through this interface.
    /// </summary>
    internal interface ISearchReportPrintFactory : IDisposable
    {
        /// <summary>
        /// Returns a Task, so callers await the document. The token gives the caller a way to
        /// signal cancellation. The factory extends IDisposable, so dispose it once the report is
        /// made.
        /// </summary>
        Task<Syncfusion.Pdf.PdfDocument> CreateReportAsync(CancellationToken token);
    }
}
