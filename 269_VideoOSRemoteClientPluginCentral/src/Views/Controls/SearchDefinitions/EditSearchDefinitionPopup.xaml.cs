/*
 * Builds one editor row for each filter of the bound search definition's category every time the
 * popup opens, and tears the rows down again on close. A value that already has an attribute view
 * model starts as clearable. Otherwise a fresh value is created and watched. Its first change adds
 * it to the search criteria and makes it clearable. Clearing removes the value from the criteria,
 * resets it in place and watches it again. Each row picks a dialog, inline or drop-down editor
 * from its filter configuration. While the popup is open, application activation events hide and
 * show its content if StaysOpen is set.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterConfigurations;
using VideoOS.Platform.Search.FilterValues;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Utils;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Views.Controls.DialogAttributeEditor;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Views.Controls.DropDownAttributeEditor;
using VideoOS.UI.Common.WPF.Annotations;
using MvvmHelpers = VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Views.Controls.SearchDefinitions
{
    /// <summary>
    /// Interaction logic for EditSearchDefinitionPopup.xaml
    /// </summary>
    public partial class EditSearchDefinitionPopup
    {
        /// <summary>
        /// Property for search definition view model.
        /// </summary>
        public static readonly DependencyProperty SearchDefinitionViewModelProperty = DependencyProperty.Register(
            nameof(SearchDefinitionViewModel), typeof(ISearchDefinitionViewModel), typeof(EditSearchDefinitionPopup));

        /// <summary>
        /// Frameworkelement for content placement.
        /// </summary>
        public FrameworkElement PopupContentContainer
        {
            get { return PopupContentGrid; }
        }

        /// <summary>
        /// The search definition view model
        /// </summary>
        internal ISearchDefinitionViewModel SearchDefinitionViewModel
        {
            get { return (ISearchDefinitionViewModel) GetValue(SearchDefinitionViewModelProperty); }
            set { SetValue(SearchDefinitionViewModelProperty, value); }
        }

        /// <summary>
        /// Assigned once as ItemsSource, so later Add and Clear calls reach the UI through
        /// collection change notifications. It is emptied at the start of each open and again at
        /// close.
        /// </summary>
        private ObservableCollection<SearchFilterViewModel> SearchFilterViewModels { get; } =
            new ObservableCollection<SearchFilterViewModel>();

        /// <summary>
        /// Creates a new instance of EditSearchDefinitionPopup.
        /// </summary>
        public EditSearchDefinitionPopup()
        {
            InitializeComponent();

            SearchAttributesItemsControl.ItemsSource = SearchFilterViewModels;
        }

        internal void EditSearchDefinitionPopup_OnOpened(object sender, EventArgs e)
        {
            // Clears rows left from an earlier open, then removes the zero width that
            // ClearAndResetLayout pins, so the grid sizes to the new rows.
            ClearAndResetLayout();
            _mainGrid.ClearValue(WidthProperty);

            //// Set attribute controls
            if (SearchDefinitionViewModel != null)
            {
                // Culture-aware, case-insensitive ordering puts "beta" before "Gamma"; ordinal
                // ordering would put "Gamma" first because uppercase letters sort before
                // lowercase.
                foreach (var searchFilter in SearchDefinitionViewModel.SearchDefinitionWrapper.SearchAttributeCategory
                             .Filters.OrderBy(x => x.Name, StringComparer.CurrentCultureIgnoreCase))
                {
                    FilterValueBase filterValue;
                    bool clearable;

                    // SingleOrDefault throws if two attribute view models match the same filter,
                    // and returns null when none matches.
                    ISearchAttributeViewModel attrViewModel =
                        SearchDefinitionViewModel.SearchAttributes.SingleOrDefault(
                            x => x.SearchAttribute == searchFilter);

                    // An existing attribute view model supplies the value already in use, so the
                    // row can be cleared right away.
                    if (attrViewModel != null)
                    {
                        filterValue = attrViewModel.AttributeValue;
                        clearable = true;
                    }
                    else
                    {
                        // A fresh value is not in the criteria yet; the Changed subscription makes
                        // FilterValueBase_Changed add it on its first edit.
                        filterValue = searchFilter.CreateValue();
                        filterValue.Changed += FilterValueBase_Changed;
                        clearable = false;
                    }

                    var searchFilterViewModel = new SearchFilterViewModel(this,
                        SearchDefinitionViewModel.Workroom,
                        searchFilter, SearchDefinitionViewModel.SearchDefinitionWrapper.SearchDefinition, filterValue);
                    searchFilterViewModel.Clearable = clearable;
                    // The popup, not the row, does the actual clear and the StaysOpen switch for
                    // dialog editors.
                    searchFilterViewModel.ClearRequested += SearchFilterViewModel_ClearRequested;
                    searchFilterViewModel.EditWithModalDialog += SearchFilterViewModalEditWithModalDialog;
                    SearchFilterViewModels.Add(searchFilterViewModel);
                }
            }

            _searchAttributeScrollViewer.Focus();

            // Matched by the removals in EditSearchDefinitionPopup_OnClosed; without them, every
            // open would add another pair of handlers to the application.
            System.Windows.Application.Current.Deactivated += ApplicationOnDeactivated;
            System.Windows.Application.Current.Activated += ApplicationOnActivated;
        }

        private void SearchFilterViewModalEditWithModalDialog(object sender, EventArgs e)
        {
            // Flips StaysOpen on each IsDialogOpen change, so a dialog opening and then closing
            // brings StaysOpen back to its previous value.
            StaysOpen = !StaysOpen;
        }

        private void ApplicationOnDeactivated(object sender, EventArgs e)
        {
            // While StaysOpen holds, the popup does not close when the application loses focus, so
            // its content is collapsed instead and shown again in ApplicationOnActivated.
            if (StaysOpen)
            {
                PopupContentGrid.Visibility = Visibility.Collapsed;
            }
        }

        private void ApplicationOnActivated(object sender, EventArgs e)
        {
            if (StaysOpen)
            {
                PopupContentGrid.Visibility = Visibility.Visible;
            }
        }

        private void EditSearchDefinitionPopup_OnClosed(object sender, EventArgs e)
        {
            // Removing the handlers first means a later activation change cannot touch content
            // that is being cleared.
            System.Windows.Application.Current.Deactivated -= ApplicationOnDeactivated;
            System.Windows.Application.Current.Activated -= ApplicationOnActivated;
            ClearAndResetLayout();
        }

        private void ClearAndResetLayout()
        {
            //// Close the edit controls
            foreach (var searchFilterViewModel in SearchFilterViewModels)
            {
                // Each editor gets a chance to close before its row is dropped from the
                // collection.
                searchFilterViewModel.Close();
            }

            SearchFilterViewModels.Clear();

            //// Scroll to the top so when we open it again it's from the beginning
            _searchAttributeScrollViewer.ScrollToVerticalOffset(0);

            //// Force collapse of the entire Grid so when it's opened again it has to auto size to the entire content hence for this to work
            _mainGrid.Width = 0;
        }

        /// <summary>
        /// Trace: the value leaves the criteria, is reset in the same instance, and the row becomes
        /// non-clearable. The Changed subscription is added again, so the next edit re-adds the
        /// value through FilterValueBase_Changed.
        /// </summary>
        private void SearchFilterViewModel_ClearRequested(object sender, EventArgs e)
        {
            if (SearchDefinitionViewModel != null)
            {
                // The cast holds because this handler is attached only to
                // SearchFilterViewModel.ClearRequested in EditSearchDefinitionPopup_OnOpened.
                var searchFilterViewModel = (SearchFilterViewModel) sender;

                SearchDefinitionViewModel.SearchDefinitionWrapper.SearchDefinition.SearchCriteria.RemoveFilterValue(
                    searchFilterViewModel.SearchFilter, searchFilterViewModel.FilterValue);
                searchFilterViewModel.ResetFilterValue();
                searchFilterViewModel.Clearable = false;
                searchFilterViewModel.FilterValue.Changed += FilterValueBase_Changed;
            }
        }

        private void CloseButton_OnClick(object sender, RoutedEventArgs e)
        {
            IsOpen = false;
        }

        private void FilterValueBase_Changed(object sender, EventArgs e)
        {
            // The row is found by the value instance that raised Changed; if no current row holds
            // it, nothing happens.
            var searchFilterViewModel = SearchFilterViewModels.SingleOrDefault(x => x.FilterValue == sender);

            if (searchFilterViewModel != null)
            {
                searchFilterViewModel.Clearable = true;
                // Unsubscribing means only the first change adds the value to the criteria. Later
                // edits change the same instance that is already there.
                searchFilterViewModel.FilterValue.Changed -= FilterValueBase_Changed;

                if (SearchDefinitionViewModel != null)
                {
                    SearchDefinitionViewModel.SearchDefinitionWrapper.SearchDefinition.SearchCriteria.AddFilterValue(
                        searchFilterViewModel.SearchFilter, searchFilterViewModel.FilterValue);
                }
            }
        }

        private void SearchAttributesItemsControl_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            //// This is just for preserving the width, that used to be needed but now it might be removed however it's
            //// more robust to keep it.

            //// If new size > 0 (valid) and there actually is an item with size (its children are visible hence size has to be greater than 0).
            if (e.NewSize.Width > 0 && e.NewSize.Height > 0)
            {
                // Pins the control to its last non-empty size, so the width stays when the items
                // briefly measure zero.
                SearchAttributesItemsControl.Width = e.NewSize.Width;
            }
        }

        private void EditSearchDefinitionPopup_OnMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Marking the event handled stops the wheel from also scrolling whatever lies behind
            // the popup.
            if (IsOpen)
            {
                //// Ignore mouse wheel event when popup is open, so user doesn't worry about double scrolling.
                e.Handled = true;
            }
        }

        /// <summary>
        /// The maximum amount of list selection attribute items to look up using the inline method.
        /// If there are more than this, a separate popup will be created.
        /// <seealso cref="AttributeEditControlTemplateSelector"/>
        /// </summary>
        internal const int ListSelectionFilterInlineMax = 10;

        /// <summary>
        /// One editor row: it holds the filter and the value being edited, picks and wraps the edit
        /// control, and exposes Clearable and a ClearCommand for the popup to act on.
        /// </summary>
        internal class SearchFilterViewModel : INotifyPropertyChanged, IDisposable
        {
            //// Custom clearable property for only raising propertychanged when the value has actually changed.
            private bool _clearable;

            public event EventHandler ClearRequested;

            public event EventHandler EditWithModalDialog;

            private readonly SearchAttributeViewModel _popupEditorViewModel;
            private readonly ConfigureDialogViewModel _dialogEditorViewModel;

            public SearchFilterViewModel(
                [NotNull] UIElement owner,
                [NotNull] RemoteClient.Application.Controllers.Workroom.IWorkroom workroom,
                SearchFilter searchFilter,
                SearchDefinition searchDefinition,
                FilterValueBase filterValue)
            {
                SearchFilter = searchFilter;
                FilterValue = filterValue;

                var filterConfiguration = searchFilter.GetFilterConfiguration();
                var searchFilterEditControl =
                    CreateSearchFilterEditControl(searchDefinition, filterValue, filterConfiguration);

                // InDialog always wins. Next comes inline, for a type known to be shown inline or,
                // failing that, one that is not known to belong in a popup and whose display mode
                // is inline. Anything else falls to the drop-down editor. Both checks use
                // ListSelectionFilterInlineMax.
                if (filterConfiguration.DisplayMode == EditControlDisplayMode.InDialog)
                {
                    SearchFilterEditControl = new DialogAttributeEditor.DialogAttributeEditor
                    {
                        DataContext = _dialogEditorViewModel = new ConfigureDialogViewModel(
                            owner, searchFilter, filterValue, searchFilterEditControl)
                    };

                    // Only IsDialogOpen changes are passed on; the popup flips StaysOpen on each
                    // one.
                    _dialogEditorViewModel.PropertyChanged += _dialogEditorViewModel_PropertyChanged;
                }
                else if (AttributeEditControlTemplateSelector.IsKnownTypeToBeDisplayedInline(
                             filterConfiguration, ListSelectionFilterInlineMax) ||
                         (!AttributeEditControlTemplateSelector.IsKnownTypeToBeDisplayedInPopup(
                              filterConfiguration, ListSelectionFilterInlineMax) &&
                          //// PRIBEZO control.
                          filterConfiguration.DisplayMode.IsInline()))
                {
                    // If the resolver returned no control, SearchFilterEditControl stays null and
                    // the row shows no editor; Close then does nothing for it.
                    if (searchFilterEditControl != null)
                    {
                        SearchFilterEditControl = searchFilterEditControl;
                        searchFilterEditControl.Init();
                        (searchFilterEditControl as DRARIVELPlugin.IWorkroomInjector)?.Initialize(workroom);
                        DropDownAttributeEditor.DropDownAttributeEditor.ApplyTypeSpecificProperties(searchFilterEditControl, true);
                    }
                }
                else
                {
                    // The drop-down gets its own attribute view model seeded with the same
                    // FilterValue instance. Keeping it in _popupEditorViewModel lets
                    // ResetFilterValue refresh it and Dispose release it.
                    SearchFilterEditControl = new DropDownAttributeEditor.DropDownAttributeEditor
                    {
                        DataContext = _popupEditorViewModel = new SearchAttributeViewModel(
                            workroom, searchFilter, searchDefinition)
                        {
                            AttributeValue = FilterValue
                        },
                        EditControl = searchFilterEditControl
                    };
                }
               
                // The command only raises ClearRequested; removing the value from the criteria is
                // left to the owning popup.
                ClearCommand = new MvvmHelpers.DelegateCommand(
                    _ => { ClearRequested?.Invoke(this, EventArgs.Empty); });
            }

            public SearchFilter SearchFilter { get; }

            public FilterValueBase FilterValue { get; }

            private SearchFilterEditControl CreateSearchFilterEditControl(
                SearchDefinition searchDefinition, FilterValueBase filterValue,
                FilterConfigurationBase filterConfiguration)
            {
                return SearchUserControlResolver.Instance.CreateSearchFilterEditControl(filterConfiguration,
                    SearchFilter, filterValue, searchDefinition.SearchScope);
            }

            private void _dialogEditorViewModel_PropertyChanged(object sender,
                System.ComponentModel.PropertyChangedEventArgs e)
            {
                // The other property changes of the dialog view model are ignored here.
                if (e.PropertyName == nameof(ConfigureDialogViewModel.IsDialogOpen))
                {
                    //// We will only be notified if the value changes so for this particular property it's the value we want directly
                    EditWithModalDialog?.Invoke(this, EventArgs.Empty);
                }
            }

            public UserControl SearchFilterEditControl { get; private set; }

            public MvvmHelpers.DelegateCommand ClearCommand { get; }

            /// <summary>
            /// Bound to the clear option. It is false for a fresh value and becomes true after the
            /// first change, or from the start when an attribute view model already existed.
            /// </summary>
            public bool Clearable
            {
                get => _clearable;
                set
                {
                    if (_clearable != value)
                    {
                        _clearable = value;

                        OnPropertyChanged();
                    }
                }
            }

            /// <summary>
            /// Reset value and update the popup editor view model.
            /// </summary>
            public void ResetFilterValue()
            {
                // Resetting in place keeps the same instance that the rows and editors hold.
                // Assigning it again to the popup editor view model refreshes the drop-down.
                SearchFilter.ResetValue(FilterValue);
                
                if (_popupEditorViewModel != null)
                {
                    _popupEditorViewModel.AttributeValue = FilterValue;
                }
            }

            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// Reaches the editor only when it is a SearchFilterEditControl; a null editor is
            /// skipped.
            /// </summary>
            public void Close()
            {
                (SearchFilterEditControl as SearchFilterEditControl)?.Close();
            }

            protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }

            private bool _disposed;

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            protected virtual void Dispose(bool disposing)
            {
                // The _disposed flag makes a second Dispose call do nothing; only the drop-down's
                // view model is released.
                if (disposing && !_disposed)
                {
                    _disposed = true;

                    _popupEditorViewModel?.Dispose();
                }
            }
        }
    }
}
