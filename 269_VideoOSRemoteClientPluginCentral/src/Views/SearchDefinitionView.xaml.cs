/*
 * Code-behind for a search definition view that turns user interaction into DefinitionActivated
 * events. One is raised on the first load, one when a child attribute view reports activation
 * (carrying that view), and one when the category header's edit criteria is clicked (marked
 * synchronous). It also gives the inner grid an automation id built from the bound view model's
 * display name.
 */
using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Views
{
    public partial class SearchDefinitionView
    {
        /// <summary>
        /// Loaded can fire again after the view is reparented, and this flag limits the initial
        /// activation to the first load.
        /// </summary>
        private bool _isFirstLoad = true;

        public event EventHandler<DefinitionActivatedEventArgs> DefinitionActivated;

        public SearchDefinitionView()
        {
            InitializeComponent();
            DataContextChanged += SearchDefinitionView_DataContextChanged;
        }

        private void SearchDefinitionView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is SearchDefinitionViewModel vm)
            {
                // Only a SearchDefinitionViewModel sets the id; any other context, or null, leaves
                // the previous id in place.
                AutomationProperties.SetAutomationId(_searchDefinitionGrid, $"SearchDefinition_{vm.DisplayName}");
            }
        }

        private void SearchAttributeView_OnSearchAttributeActivated(object sender, EventArgs e)
        {
            // The sender must be a SearchAttributeView, because the cast throws for anything else.
            OnDefinitionActivated(this, (SearchAttributeView)sender);
        }

        private void SearchDefinitionView_OnLoaded(object sender, RoutedEventArgs e)
        {
            if (_isFirstLoad)
            {
                _isFirstLoad = false;
                OnDefinitionActivated(this, null);
            }
        }

        /// <summary>
        /// The sender of the event is always this view. The attribute view is null when the whole
        /// definition was activated rather than one attribute.
        /// </summary>
        private void OnDefinitionActivated(SearchDefinitionView definitionView, SearchAttributeView attributeView, bool isSynchronous = false)
        {
            DefinitionActivated?.Invoke(this, new DefinitionActivatedEventArgs(attributeView, isSynchronous));
        }

        private void SearchCategoryHeader_OnEditCriteriaClick(object sender, EventArgs e)
        {
            OnDefinitionActivated(this, null, isSynchronous: true);
        }

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new FrameworkElementAutomationPeer(this);
        }
    }
}
