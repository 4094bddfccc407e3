namespace VideoOS.Vms.Utilities.Diagnostics
{
    /// <summary>
    /// Interface for providing diagnostics data. This is a pluggable extension enabling plugging in logic that produce xml data
    /// that can be part of a diagnostics spool file.
    /// </summary>
    public interface IDiagnosticsProvider
    {
        /// <summary>
        /// Gets the diagnostics data to be included in the diagnostics spool file.
        /// </summary>
        /// <returns>Xml structured data.</returns>
        string CollectStatistics();
    }
}
