/*
 * Holds one metadata category for a checkbox tree: its localized name, a visibility flag that
 * writes straight through to the MetadataCategory, and its filters as child view models sorted by
 * name. A null category builds a root node with no name, no filters and an inert IsChecked.
 * Changes to the category's own check state or to any filter's check state are forwarded through
 * the CategoryChanged event. Dispose detaches the handlers that the constructor attached to the
 * filters.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using VideoOS.Common.Integration;
using VideoOS.Management.VmoClient;
using VideoOS.MetadataSearch.Common;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.Administration.WpfControls
{
    public class MetadataSearchCategoryViewModel : VideoOS.UI.Common.WPF.Utils.MvvmHelpers.ViewModelBase, IMetadataSearchCategoryViewModel, IDisposable
    {
        private readonly MetadataCategory _metadataCategory;
        private bool _isChecked;
        private bool disposedValue;

        public string Name { get; }

        public string Description => string.Format(CultureInfo.CurrentUICulture, MetadataSearchResources.CategoryTabDescription, OemResources.Instance.SmartClient.BrandName, OemResources.Instance.SmartClient.ClientName, OemResources.Instance.App.CompanyName, OemResources.Instance.App.CompanyName);

        public ObservableCollection<MetadataSearchFilterViewModel> Filters { get; }

        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                // On a root node the setter does nothing; otherwise the model is updated and the
                // event raised only when the value actually changes.
                if (_metadataCategory != null && SetProperty(ref _isChecked, value))
                {
                    _metadataCategory.Visibility = value;
                    // The sender passed here is ignored; OnCategoryChanged always reports this
                    // view model as the sender.
                    RaiseCategoryChanged(null, new PropertyChangedEventArgs(nameof(IsChecked)));
                }
            }
        }

        public MetadataSearchCategoryViewModel(MetadataCategory metadataCategory)
        {
            _metadataCategory = metadataCategory;
            if (_metadataCategory == null)
            {
                // Filters stays null for the root node, so code reading it must check IsRootNode
                // first.
                IsRootNode = true;
                return;
            }

            Name = Categories.GetValue(_metadataCategory.Id);
            _isChecked = _metadataCategory.Visibility;
            // Each filter's PropertyChanged is hooked before sorting, so every filter passed to
            // the collection is already wired to CategoryChanged.
            Filters = new ObservableCollection<MetadataSearchFilterViewModel>(_metadataCategory.MetadataFilters
                .Select(x =>
                    {
                        var filter = new MetadataSearchFilterViewModel(x);
                        filter.PropertyChanged += RaiseCategoryChanged;
                        return filter;
                    })
                .OrderBy(x => x.Name));
        }

        public void Reset()
        {
            if (_metadataCategory == null) return;
            // Re-reads the model's Visibility through the setter, so a difference raises
            // PropertyChanged and CategoryChanged, while an equal value raises nothing.
            IsChecked = _metadataCategory.Visibility;
            foreach (var filter in Filters)
            {
                filter.Reset();
            }
        }

        public bool IsRootNode
        {
            get;
        }

        public event EventHandler CategoryChanged;

        protected virtual void OnCategoryChanged(EventArgs e)
        {
            CategoryChanged?.Invoke(this, e);
        }

        private void RaiseCategoryChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other property changes on filters, such as Name, are not passed on.
            if (e.PropertyName == nameof(IsChecked) || e.PropertyName == nameof(MetadataSearchFilterViewModel.IsChecked))
            {
                OnCategoryChanged(e);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Unhooking the filters lets them outlive this view model without keeping it
                    // alive or still raising its event; the root node has no filters to unhook.
                    if (Filters != null)
                    {
                        foreach (var filter in Filters)
                        {
                            filter.PropertyChanged -= RaiseCategoryChanged;
                        }
                    }
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
