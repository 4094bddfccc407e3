using System.Windows;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.LogViewer.UI.Models
{
    /// <summary>
    /// One value of a filter list (a log level, a source, a user...): the filter id sent to the log
    /// server, the text shown, whether it is ticked and whether the search box leaves it shown.
    /// </summary>
    internal class FilterItem : ViewModelBase
    {
        private bool _isSelected;
        private Visibility _visibility = Visibility.Visible;

        public string Value { get; set; }

        public string DisplayValue { get; set; }

        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

        public Visibility Visibility
        {
            get => _visibility;
            set => SetProperty(ref _visibility, value);
        }
    }
}
