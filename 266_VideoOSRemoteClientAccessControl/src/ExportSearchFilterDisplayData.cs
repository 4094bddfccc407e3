using System.Collections.Generic;

namespace VideoOS.RemoteClient.AccessControl
{
    /// <summary>
    /// The filters of an event search as an export shows them: one line each on the front page, and all
    /// of them in one text for the page footer.
    /// </summary>
    public class ExportSearchFilterDisplayData
    {
        public ExportSearchFilterDisplayData(IEnumerable<ExportFilterData> filterData, string formattedFullFilter)
        {
            FilterData = filterData;
            FormattedFullFilter = formattedFullFilter;
        }

        public IEnumerable<ExportFilterData> FilterData { get; }
        public string FormattedFullFilter { get; }
    }
}
