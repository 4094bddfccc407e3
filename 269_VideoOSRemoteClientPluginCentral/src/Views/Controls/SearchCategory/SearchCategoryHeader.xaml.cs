/*
 * Hosts the header grid for a search category: a click on the edit button is passed on as the
 * EditCriteriaClick event, and pressing Escape while the edit popup has focus closes that popup.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Views.Controls.SearchDefinitions;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Views.Controls.SearchCategory
{
    /// <summary>
    /// Interaction logic for SearchCategoryHeader.xaml
    /// </summary>
    public partial class SearchCategoryHeader : Grid
    {
        /// <summary>
        /// Raised with empty event args once per edit button click; with no subscriber the null
        /// check makes the click do nothing.
        /// </summary>
        public event EventHandler EditCriteriaClick;
        public SearchCategoryHeader()
        {
            InitializeComponent();
        }
        
        private void _editSearchDefinitionPopup_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                _editSearchDefinitionPopup.IsOpen = false;
            }
        }

        private void _editButton_OnClick(object sender, RoutedEventArgs e)
        {
            OnEditCriteriaClick();
        }

        private void OnEditCriteriaClick()
        {
            EditCriteriaClick?.Invoke(this, EventArgs.Empty);
        }
    }
}
