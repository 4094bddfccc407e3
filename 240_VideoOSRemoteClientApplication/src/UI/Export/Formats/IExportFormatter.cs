#region

using System.Windows.Controls;
#endregion

namespace VideoOS.RemoteClient.Application.UI.Export.Formats
{
    /// <summary>
    /// Defines the interface for a IExportFormatter
    /// </summary>
    internal interface IExportFormatter
    {
        /// <summary>
        /// Turn on/off export format
        /// </summary>
        bool IncludeFormat { get; set; }

        /// <summary>
        /// Gets the ExportFormat title.
        /// </summary>
        /// <value>The get format title.</value>
        string Title { get; }

        /// <summary>
        /// Gets the ExportFormatter's UserControl.
        /// </summary>
        /// <value>The user control.</value>
        UserControl UserControl { get; }

        /// <summary>
        /// Gets the ExportFormat description.
        /// </summary>
        /// <value>The export format description.</value>
        string Description { get; }
    }
}
