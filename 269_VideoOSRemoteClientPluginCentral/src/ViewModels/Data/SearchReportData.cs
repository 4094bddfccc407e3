using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels.Data;

/// <summary>
/// The search report data used for creating the report and shown in the message bar while the report is being created.
/// </summary>
public class SearchReportData : ISearchReportData
{
    private string _reportName;

    private string _userNotes;

    /// <summary>
    /// Search results to be shown in the report.
    /// </summary>
    public ISet<ISearchResultDataWrapper> SearchResults
    {
        get;
        set;
    }

    /// <summary>
    /// Unique Id of the report.
    /// </summary>
    public Guid ReportId { get; } = Guid.NewGuid();

    /// <summary>
    /// Title of the report.
    /// </summary>
    public string ReportTitle
    {
        get;
        set;
    }

    /// <summary>
    /// Name of the report.
    /// </summary>
    public string ReportName
    {
        get => _reportName;
        set
        {
            // Null and names longer than 150 characters are rejected. A 151-character name throws
            // and keeps the old value.
            value.NullCheck(nameof(ReportName));

            if (value.Length > 150)
            {
                throw new ArgumentException(nameof(ReportName));
            }

            _reportName = value;
            OnPropertyChanged(nameof(ReportName));
        }
    }

    /// <summary>
    /// User notes attached to report.
    /// </summary>
    public string UserNotes
    {
        // Accepts null. Only ReportName and UserNotes raise PropertyChanged, and the other
        // properties change silently.
        get => _userNotes;
        set
        {
            _userNotes = value;
            OnPropertyChanged(nameof(UserNotes));
        }
    }

    /// <summary>
    /// Time when report is printed (converted to the users timezone).
    /// </summary>
    public string ReportPrintTime { get; set; }

    /// <summary>
    /// Name of the user that initiated the report.
    /// </summary>
    public string ReportPrintedBy { get; set; }

    /// <summary>
    /// Filename for the created report.
    /// </summary>
    public string ReportFileName { get; set; }

    public event PropertyChangedEventHandler PropertyChanged;

    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
