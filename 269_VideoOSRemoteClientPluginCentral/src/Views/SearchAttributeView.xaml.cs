/*
 * Code-behind for one search attribute entry, which can show an inline edit control for the
 * attribute's filter. On load it listens for changes to its search definition's criteria, installs
 * the edit-control template selector and creates an inline editor when the filter configuration
 * calls for one. On unload it stops listening and closes the editor. A criteria change for this
 * attribute raises SearchAttributeActivated when a value is added and closes the editor when one
 * is removed. The view model is taken from the first suitable DataContext and must be present
 * before Loaded fires.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterConfigurations;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.DRARIVELPlugin;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Utils;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Views.Controls.DialogAttributeEditor;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Views.Controls.DropDownAttributeEditor;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Views
{
    /// <summary>
    /// Interaction logic for SearchAttributeView.xaml
    /// </summary>
    public partial class SearchAttributeView
    {
        /// <summary>
        /// Set from the view model's filter configuration on every load and cleared to null when
        /// the editor closes; only this class can set it.
        /// </summary>
        public static readonly DependencyProperty AttributeConfigurationProperty = DependencyProperty.Register(
            "AttributeConfiguration", typeof(FilterConfigurationBase), typeof(SearchAttributeView), new PropertyMetadata(default(FilterConfigurationBase)));

        /// <summary>
        /// The inline editor, or null when none has been created or after it was closed.
        /// </summary>
        public static readonly DependencyProperty InlineAttributeEditControlProperty = DependencyProperty.Register(
            "InlineAttributeEditControl", typeof(SearchFilterEditControl), typeof(SearchAttributeView), new PropertyMetadata(default(SearchFilterEditControl)));

        /// <summary>
        /// Limit passed to IsKnownTypeToBeDisplayedInline in both the creation check and the margin
        /// check, so the two agree on list-selection filters.
        /// </summary>
        internal const int ListSelectionFilterInlineMax = 2;

        /// <summary>
        /// Raised on the first load and each time a value for this attribute is added to the
        /// criteria.
        /// </summary>
        public event EventHandler SearchAttributeActivated;

        public FilterConfigurationBase AttributeConfiguration
        {
            get { return (FilterConfigurationBase)GetValue(AttributeConfigurationProperty); }
            private set { SetValue(AttributeConfigurationProperty, value); }
        }

        public SearchFilterEditControl InlineAttributeEditControl
        {
            get { return (SearchFilterEditControl)GetValue(InlineAttributeEditControlProperty); }
            private set { SetValue(InlineAttributeEditControlProperty, value); }
        }

        public ConfigureDialogViewModel DialogViewModel
        {
            // Built on first read and cached, so it captures whatever InlineAttributeEditControl
            // holds at that moment, which may be null. It also needs the view model to be set
            // already.
            get { return _dialogViewModel ?? (_dialogViewModel = new ConfigureDialogViewModel(this, _viewModel.SearchAttribute, _viewModel.AttributeValue, InlineAttributeEditControl)); }
        }

        private readonly Thickness InlineControlMargin = new Thickness(0);
        private readonly Thickness PopupControlMargin = new Thickness(0, -2, 0, 0);

        private ConfigureDialogViewModel _dialogViewModel;
        private AttributeEditControlTemplateSelector _templateSelector;
        private ISearchAttributeViewModel _viewModel;
        /// <summary>
        /// Limits the activation raised from OnLoaded to the first load, since Loaded can fire
        /// again when the view is re-added to the tree.
        /// </summary>
        private bool _isFirstLoad = true;

        public SearchAttributeView()
        {
            InitializeComponent();
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Keeps the first ISearchAttributeViewModel it receives; later DataContext changes are
            // ignored.
            if (_viewModel == null)
            {
                _viewModel = e.NewValue as ISearchAttributeViewModel;
            }
        }

        private void SearchCriteriaOnChanged(object sender, SearchCriteriaChangedEventArgs e)
        {
            // Ignores changes that concern other filters of the same definition.
            if (Equals(_viewModel.SearchAttribute, e.SearchFilter))
            {
                switch (e.ChangeType)
                {
                    case SearchCriteriaChangeType.FilterValueAdded:
                        OnSearchAttributeActivated();
                        break;
                    case SearchCriteriaChangeType.FilterValueRemoved:
                        CloseEditControlIfNeeded();
                        break;
                    default:
                        // Any change type other than the two handled here throws, so a new
                        // SearchCriteriaChangeType needs its own case.
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        internal void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Balanced by the removal in OnUnloaded, because Loaded and Unloaded can each fire
            // more than once.
            _viewModel.SearchDefinition.SearchCriteria.Changed += SearchCriteriaOnChanged;
            // The selector gets the view model before it is assigned to the container, so its
            // first template choice already sees it.
            _templateSelector = (AttributeEditControlTemplateSelector)FindResource("AttributeEditControlTemplateSelector");
            _templateSelector.ViewModel = _viewModel;
            _attributeEditContainer.ContentTemplateSelector = _templateSelector;

            CreateEditControlIfNeeded();

            if (_isFirstLoad)
            {
                _isFirstLoad = false;

                OnSearchAttributeActivated();
            }
        }

        internal void OnUnloaded(object sender, RoutedEventArgs e)
        {
            _viewModel.SearchDefinition.SearchCriteria.Changed -= SearchCriteriaOnChanged;

            CloseEditControlIfNeeded();
        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        private void CreateEditControlIfNeeded()
        {
            // Read again on each load because CloseEditControlIfNeeded clears it.
            AttributeConfiguration = _viewModel.SearchAttribute.GetFilterConfiguration();

            // Inline when the selector treats the type as inline under the list limit, or when the
            // display mode is inline or invertInline.
            var useInlineUserControl = AttributeEditControlTemplateSelector.IsKnownTypeToBeDisplayedInline(AttributeConfiguration, ListSelectionFilterInlineMax) ||
                                       AttributeConfiguration.DisplayMode.IsInline() || AttributeConfiguration.DisplayMode == EditControlDisplayMode.invertInline;

            // Without a value, or for popup editing, no control is created; only the margin is
            // updated.
            if (_viewModel.AttributeValue != null && useInlineUserControl)
            {
                if (InlineAttributeEditControl != null)
                {
                    // An existing editor is kept, and returning here also skips the margin update.
                    return;
                }

                var editControl = SearchUserControlResolver.Instance.CreateSearchFilterEditControl(
                    AttributeConfiguration, _viewModel.SearchAttribute,
                    _viewModel.AttributeValue, _viewModel.SearchDefinition.SearchScope);
                // The resolver can return null, in which case no editor is shown and the margin is
                // still updated.
                if (editControl != null)
                {
                    // The editor is initialised, given the workroom if it accepts one and has
                    // type-specific properties applied, all before it is published to bindings.
                    editControl.Init();
                    if (editControl is IWorkroomInjector fefWorkroomInjector)
                    {
                        fefWorkroomInjector.Initialize(_viewModel.Workroom);
                    }
                    DropDownAttributeEditor.ApplyTypeSpecificProperties(editControl, true);
                    InlineAttributeEditControl = editControl;
                }
            }

            UpdateEditContainerMargin();
        }

        private void UpdateEditContainerMargin()
        {
            // Uses a separate check (no invertInline) from the creation decision, so the margin can
            // differ from whether an inline control exists. The popup margin shifts up by 2.
            var useInlineControl = AttributeEditControlTemplateSelector.IsKnownTypeToBeDisplayedInline(AttributeConfiguration, ListSelectionFilterInlineMax) ||
                                   _viewModel.SearchAttribute.GetFilterConfiguration()?.DisplayMode.IsInline() == true;

            _attributeEditContainer.Margin = useInlineControl ? InlineControlMargin : PopupControlMargin;
        }

        private void CloseEditControlIfNeeded()
        {
            // Closes the editor before dropping the reference, then clears the configuration so
            // the next load rebuilds both.
            if (InlineAttributeEditControl != null)
            {
                InlineAttributeEditControl.Close();
                InlineAttributeEditControl = null;
            }

            AttributeConfiguration = null;

            UpdateEditContainerMargin();
        }

        protected virtual void OnSearchAttributeActivated()
        {
            // The null-conditional call makes raising the event harmless when nobody has
            // subscribed.
            SearchAttributeActivated?.Invoke(this, EventArgs.Empty);
        }
    }
}
