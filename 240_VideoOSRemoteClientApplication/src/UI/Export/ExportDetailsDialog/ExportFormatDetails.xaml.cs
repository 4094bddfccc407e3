/*
 * A WPF user control that holds two dependency properties for its XAML to bind to: the list of
 * export results and a title. The CLR wrappers only read and write those registered values.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.Common;

namespace VideoOS.RemoteClient.Application.UI.Export.ExportDetailsDialog
{
    public partial class ExportFormatDetails : UserControl
    {
        /// <summary>
        /// Registered without default metadata, so the value stays null until a caller or binding
        /// sets it.
        /// </summary>
        public static readonly DependencyProperty ExportResultsProperty = DependencyProperty.Register(
            "ExportResults",
            typeof (List<ExportResult>),
            typeof(ExportFormatDetails));

        internal List<ExportResult> ExportResults
        {
            // WPF bindings can set the value without calling this wrapper, so keep it limited to
            // GetValue and SetValue.
            get { return (List<ExportResult>) GetValue(ExportResultsProperty); }
            set { SetValue(ExportResultsProperty, value); }
        }

        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
            "Title",
            typeof(string),
            typeof(ExportFormatDetails));

        public string Title
        {
            get { return (string) GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExportFormatDetails" /> class.
        /// </summary>
        public ExportFormatDetails()
        {
            InitializeComponent();
        }
    }
}
