/*
 * Sizes the index column of a message box that lists items. When the view receives a
 * message-box-with-list view model as its data context, it measures the formatted index label for
 * every position in the model's list. The widest result goes into the IndexWidth dependency
 * property. Each label is measured in the font settings of the _message element.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

using VideoOS.RemoteClient.Application.UI.Common.MessageBoxWithList.ViewModels;
using VideoOS.RemoteClient.Application.UI.Common.Tools;
using VideoOS.UI.Common.WPF.Utils.ExtensionMethods;

namespace VideoOS.RemoteClient.Application.UI.Common.MessageBoxWithList.Views
{
    /// <summary>
    /// Interaction logic for MessageBoxWithListView.xaml
    /// </summary>
    public partial class MessageBoxWithListView : UserControl
    {
        /// <summary>
        /// Defaults to 0, which is also the value computed for an empty list.
        /// </summary>
        public static readonly DependencyProperty IndexWidthProperty =
            DependencyProperty.Register(nameof(IndexWidth), typeof(double), typeof(MessageBoxWithListView), 
                new PropertyMetadata(0d));

        public double IndexWidth
        {
            get => (double)GetValue(IndexWidthProperty);
            set => SetValue(IndexWidthProperty, value);
        }
        public MessageBoxWithListView()
        {
           
            InitializeComponent();
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only a view model of the expected interface triggers a recalculation; any other data
            // context leaves IndexWidth as it was.
            if (e.NewValue is IMessageBoxWithListViewModel messageBoxWithListViewModel)
            {
                IndexWidth = CalculateIndexWidth(messageBoxWithListViewModel.IndexValueList.Count);
            }
        }

        /// <summary>
        /// Returns the widest of the index labels for 1 through maxNumber, each padded by 10. For
        /// maxNumber 3, the labels for 1, 2 and 3 are measured and the largest plus 10 is returned.
        /// Zero or negative input skips the loop and returns 0. Every number is measured rather
        /// than assuming the largest number gives the widest label.
        /// </summary>
        private double CalculateIndexWidth(int maxNumber)
        {
            var maxWidth = 0.0;

            for (var i = 1; i < maxNumber + 1; i++)
            {
                var horisontalPadding = 10;
                var width = horisontalPadding + string.Format(CultureInfo.CurrentCulture, resources.Strings.MessageBoxWithListIndexText, i).MeasureString(_message.FontFamily,
                                    _message.FontStyle,
                                    _message.FontWeight,
                                    _message.FontStretch,
                                    _message.FontSize).Width;
                maxWidth = width > maxWidth ? width : maxWidth;
            }
            return maxWidth;
        }
    }
}
