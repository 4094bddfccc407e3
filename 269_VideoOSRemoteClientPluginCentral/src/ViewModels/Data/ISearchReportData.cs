using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels.Data
{
    /// <summary>
    /// What SearchReportData offers to the classes that take it through this interface.
    /// </summary>
    public interface ISearchReportData
    {
        ISet<ISearchResultDataWrapper> SearchResults { get; set; }
        Guid ReportId { get; }
        string ReportName { get; set; }
        string UserNotes { get; set; }
        string ReportPrintTime { get; set; }
        string ReportPrintedBy { get; set; }
        string ReportFileName { get; set; }
    }
}
