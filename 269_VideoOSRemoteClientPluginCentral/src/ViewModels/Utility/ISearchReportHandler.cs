/*
 * Declares how the search report dialog is obtained. The caller passes the selected results,
 * marked NotNull, with the report name, notes, print time and printed-by as strings, and gets back
 * a WPF Window.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels.Data;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Properties;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Views;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.RightToLeft;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels.Utility
{
    /// <summary>
    /// What SearchReportHandler offers to the classes that take it through this interface.
    /// </summary>
    public interface ISearchReportHandler
    {
        /// <summary>
        /// The print time arrives as text, so it is formatted before this call.
        /// </summary>
        Window GetSearchReportDialog([NotNull] ISet<ISearchResultDataWrapper> selectedSearchResults, string reportName, string userNotes, string reportPrintTime, string reportPrintedBy);
    }
}
