namespace VideoOS.RemoteClient.AccessControl
{
    /// <summary>
    /// One line of the filter table on an event export's front page: what was filtered on, and its value.
    /// </summary>
    public class ExportFilterData
    {
        public ExportFilterData(string filterKey, string filterValue)
        {
            FilterKey = filterKey;
            FilterValue = filterValue;
        }

        public string FilterKey { get; }
        public string FilterValue { get; }
    }
}
