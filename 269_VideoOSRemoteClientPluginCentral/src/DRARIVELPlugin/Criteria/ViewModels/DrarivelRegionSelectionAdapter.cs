/*
 * Wraps a RegionSelection so that its Mask and Size can be bound in the UI. Reads and writes go
 * straight to the wrapped object, and each setter raises PropertyChanged when it changes a value.
 */
using System.Drawing;
using System.Runtime.CompilerServices;
using VideoOS.Platform.Search.FilterValues;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.DRARIVELPlugin.Criteria.ViewModels
{
    /// <summary>
    /// Because the RegionSelection class does not implement
    /// INotifyPropertyChanged (or other relevant interfaces),
    /// data binding was not possible. This is a workaround.
    /// </summary>
    internal class DrarivelRegionSelectionAdapter : IRegionSelection
    {
        private readonly RegionSelection _adaptee;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// This is true when the mask text contains at least one '0' character. It has no backing
        /// field, so bindings only see it change through the extra notification in the Mask setter.
        /// </summary>
        public bool HasSelectedRegion => _adaptee.Mask.Contains("0");

        public string Mask
        {
            get => _adaptee.Mask;
            set
            {
                // Assigning an equal value returns early, so no PropertyChanged is raised and
                // listeners are not triggered again.
                if (Equals(_adaptee.Mask, value))
                {
                    return;
                }
                _adaptee.Mask = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(HasSelectedRegion));
            }
        }

        public System.Drawing.Size Size
        {
            get => _adaptee.Size;
            set
            {
                if (Equals(_adaptee.Size, value))
                {
                    return;
                }
                _adaptee.Size = value;
                OnPropertyChanged();
            }
        }

        public DrarivelRegionSelectionAdapter(RegionSelection adaptee)
        {
            _adaptee = adaptee;
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
