namespace VideoOS.Common.Integration.BackupRestore
{
    /// <summary>
    /// Reports the progress of a component.
    /// </summary>
    /// <param name="componentName">Name of the component.</param>
    /// <param name="percentDone">The percent done.</param>
    public delegate void ReportComponentStatus(string componentName, int percentDone);
}
