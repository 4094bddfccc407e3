/*
 * Shows one SearchFilterCategory as a clickable item that the user selects and deselects by
 * clicking. Each left mouse button release flips IsSelected. Both properties raise PropertyChanged
 * only when the stored value actually changes, so a binding sees no event when the same value is
 * assigned again.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using VideoOS.Platform.Search;
using System.Windows.Input;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Views.Controls.SearchCategorySelect
{
    /// <summary>
    /// Interaction logic for SearchCategoryItem.xaml
    /// </summary>
    public partial class SearchCategoryItem : UserControl, INotifyPropertyChanged
    {
        private SearchFilterCategory _searchFilterCategory;
        private bool _isSelected;

        public SearchFilterCategory SearchFilterCategory
        {
            get => _searchFilterCategory;
            // Private so the category can only be set through the constructor; assigning null
            // there raises nothing because the field already holds null.
            private set
            {
                if (_searchFilterCategory != value)
                {
                    _searchFilterCategory = value;

                    OnPropertyChanged();
                }
            }
        }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    
                    OnPropertyChanged();
                }
            }
        }

        public SearchCategoryItem(SearchFilterCategory searchFilterCategory)
        {
            InitializeComponent();

            SearchFilterCategory = searchFilterCategory;
        }

        /// <summary>
        /// Reacts to the button release rather than the press, so one full click gives exactly one
        /// toggle.
        /// </summary>
        private void SearchCategoryItem_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            //// Clicking will toggle IsSelected
            IsSelected = !IsSelected;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
