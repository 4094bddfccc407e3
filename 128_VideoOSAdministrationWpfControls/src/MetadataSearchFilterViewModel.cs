/*
 * Wraps one MetadataFilter for a checkbox, showing its localized name and writing every change of
 * IsChecked straight into the filter's Visibility. Reset re-reads Visibility from the model.
 */
using System;
using VideoOS.Management.VmoClient;
using VideoOS.MetadataSearch.Common;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.Administration.WpfControls
{
    public class MetadataSearchFilterViewModel : VideoOS.UI.Common.WPF.Utils.MvvmHelpers.ViewModelBase, IMetadataSearchFilterViewModel
    {
        private readonly MetadataFilter _metadataFilter;
        private bool _isChecked;

        public string Name { get; }

        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                if (SetProperty(ref _isChecked, value))
                {
                    // Only real changes reach the model, because SetProperty returns false when
                    // the value is unchanged.
                    _metadataFilter.Visibility = value;
                }
            }
        }

        public MetadataSearchFilterViewModel(MetadataFilter metadataFilter)
        {
            if (metadataFilter == null)
                throw new ArgumentNullException(nameof(metadataFilter));

            _metadataFilter = metadataFilter;
            Name = Filters.GetValue(_metadataFilter.Id);
            // Goes through the setter: _isChecked starts false, so a visible filter raises
            // PropertyChanged and writes the same true back to the model.
            IsChecked = _metadataFilter.Visibility;
        }

        public void Reset()
        {
            if (_metadataFilter == null) return;
            IsChecked = _metadataFilter.Visibility;
        }
    }
}
