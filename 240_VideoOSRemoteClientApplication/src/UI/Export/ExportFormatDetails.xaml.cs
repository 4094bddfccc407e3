/*
 * Code-behind for a user control that shows one group of export results under a heading. The XAML
 * binds to its two dependency properties: ExportResults, the list of result view models, and
 * Title, the heading text.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.RemoteClient.Application.UI.Export
{
    /// <summary>
    /// Interaction logic for ExportFormatDetails.xaml
    /// </summary>
    public partial class ExportFormatDetails : UserControl
    {
        /// <summary>
        /// Registered with no metadata, so the default is null and the getter returns null until a
        /// list is assigned. The CLR wrapper is internal, but XAML bindings reach the value through
        /// this public field.
        /// </summary>
        public static readonly DependencyProperty ExportResultsProperty = DependencyProperty.Register(
            nameof(ExportResults), typeof(List<ExportResultViewModel>), typeof(ExportFormatDetails));
        internal List<ExportResultViewModel> ExportResults
        {
            get { return GetValue(ExportResultsProperty) as List<ExportResultViewModel>; }
            set { SetValue(ExportResultsProperty, value); }
        }

        /// <summary>
        /// Heading text; like ExportResults, it is null until set.
        /// </summary>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
            nameof(Title), typeof(string), typeof(ExportFormatDetails));
        public string Title
        {
            get { return GetValue(TitleProperty) as string; }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExportFormatDetails"/> class.
        /// </summary>
        public ExportFormatDetails()
        {
            this.InitializeComponent();
        }
    }
}
