using System;
using System.Globalization;
using System.Linq;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterValues;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels
{
    /// <summary>
    /// View model for a search attribute, which is a single search filter value.
    /// </summary>
    internal class SearchAttributeViewModel : ViewModelBase, ISearchAttributeViewModel, IDisposable, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary> Whether the attribute value should be automatically opened for editing when added due to a user action.</summary>
        public bool AutoEditAttributeValueWhenAdded { get; private set; }

        /// <summary>Gets the currently selected search filter value.</summary>
        public FilterValueBase AttributeValue
        {
            get => __attributeValue;
            // SetProperty raises change notification, which bound controls and the command
            // predicates below depend on.
            set => SetProperty(ref __attributeValue, value);
        }
        private FilterValueBase __attributeValue;

        /// <summary> Gets the display text for the currently selected filter value.</summary>
        public string AttributeDisplayValue
        {
            get => __attributeDisplayValue;
            set => SetProperty(ref __attributeDisplayValue, value);
        }
        private string __attributeDisplayValue;

        /// <summary>A value indicating whether the search parameter dialog is open.</summary>
        public bool IsDialogOpen
        {
            get => __isDialogOpen;
            set => SetProperty(ref __isDialogOpen, value);
        }
        private bool __isDialogOpen;

        /// <summary>Gets the workroom within which the search filters are being used. </summary>
        [NotNull]
        public IWorkroom Workroom { get; }

        /// <summary>Gets the search filter whose value gets presented in the control.</summary>
        [NotNull]
        public SearchFilter SearchAttribute { get; }

        /// <summary>Gets the search definition.</summary>
        [NotNull]
        public SearchDefinition SearchDefinition { get; }

        /// <summary>Gets the command to remove an attribute value.</summary>
        [NotNull]
        public System.Windows.Input.ICommand RemoveAttributeValueCommand { get; }

        /// <summary>Gets the command to add an attribute value. The command takes the AddAttributeValue parameter.</summary>
        [NotNull]
        public System.Windows.Input.ICommand AddAttributeValueCommand { get; }
        /// <summary>
        /// Initializes a new instance of the <see cref="SearchAttributeViewModel" /> class.
        /// </summary>
        /// <param name="workroom">The workroom that needs to be used with all controller/data requests.</param>
        /// <param name="searchFilter">The search criterion description.</param>
        /// <param name="searchDefinition">The search craiteria.</param>
        public SearchAttributeViewModel([NotNull] IWorkroom workroom, [NotNull] SearchFilter searchFilter, [NotNull] SearchDefinition searchDefinition)
        {
            #region Validation

            workroom.NullCheck(nameof(workroom));
            searchFilter.NullCheck(nameof(searchFilter));
            searchDefinition.NullCheck(nameof(searchDefinition));

            #endregion Validation

            Workroom = workroom;
            SearchAttribute = searchFilter;
            SearchDefinition = searchDefinition;

            // Keep up-to-date with the current search parameters
            SearchDefinition.SearchCriteria.Changed += SearchCriteriaOnChanged;

            // Remove is enabled only while a value exists and Add only while none exists, so the
            // two buttons are never both available.
            RemoveAttributeValueCommand = new DelegateCommand(_ => RemoveAttributeValue(),
                                                              _ => AttributeValue != null);
            AddAttributeValueCommand = new DelegateCommand(AddAttributeValue,
                                                           _ => AttributeValue == null);

            // The value is read once at construction so the control shows current state before any
            // Changed event.
            UpdateAttributeValue();
        }

        private void SearchCriteriaOnChanged(object sender, SearchCriteriaChangedEventArgs e)
        {
            // In some random scenario, we end up where the current filter value doesn't exist in the search parameters, but with more than 0 other filter values missing/existing.
            if(e.ChangeType == SearchCriteriaChangeType.MultipleCriteriaChanged || Equals(SearchAttribute, e.SearchFilter))
            {
                UpdateAttributeValue();
            }
        }

        private void RemoveAttributeValue()
        {
            SearchDefinition.SearchCriteria.RemoveFilterValue(SearchAttribute, AttributeValue);
        }

        private void AddAttributeValue(object autoEdit)
        {
            SearchDefinition.SearchCriteria.AddFilterValue(SearchAttribute);
            // The parameter may be null or any IConvertible; a null converts to false, and a
            // string other than "True" or "False" throws.
            AutoEditAttributeValueWhenAdded = Convert.ToBoolean(autoEdit, CultureInfo.InvariantCulture);
        }

        /// <summary> Updates the currently presented attribute value and its display text from the search criteria.</summary>
        public void UpdateAttributeValue()
        {
            // Only the first value is presented; any further values for the same filter are not
            // shown.
            var filterValue = SearchDefinition.SearchCriteria.GetFilterValues(SearchAttribute).FirstOrDefault();
            AttributeValue = filterValue;
            // The display text is cleared together with the value so no stale text remains after
            // removal.
            AttributeDisplayValue = filterValue != null ? SearchAttribute.GetDisplayValue(filterValue) : null;
        }

        #region - IDisposable -

        private bool _disposed;

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Only the first explicit Dispose call unsubscribes; later calls and finalizer-style
            // calls do nothing.
            if(!disposing || _disposed)
            {
                return;
            }

            _disposed = true;

            SearchDefinition.SearchCriteria.Changed -= SearchCriteriaOnChanged;
        }

        #endregion
    }
}
