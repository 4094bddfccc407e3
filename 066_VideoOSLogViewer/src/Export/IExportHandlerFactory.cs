namespace VideoOS.LogViewer.Export
{
    /// <summary>
    /// Represents a factory for creating exporters.
    /// </summary>
    internal interface IExportHandlerFactory
    {
        /// <summary>
        /// Create a CSV exporter.
        /// </summary>        
        /// <returns>An instance of a class implementing the <see cref="IExportHandler"/> interface.</returns>
        IExportHandler CreateCSVExportHandler();
    }
}
