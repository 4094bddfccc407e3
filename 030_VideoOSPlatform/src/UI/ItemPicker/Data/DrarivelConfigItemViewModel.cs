/*
 * Wraps one platform Item as a node of the item picker tree and exposes its name, icon, image,
 * child nodes, an auto-expand flag and a selection flag for binding. Title and ImageSource cope
 * with a missing item by returning an empty string or null. IsSelected and ValidateItemPreset read
 * the item's FQID, so DrarivelItem has to be assigned before either is used. Changes are announced
 * through ViewModelBase.OnPropertyChanged.
 */
using System.Collections.ObjectModel;
using VideoOS.Platform.UI.ItemPicker.Utilities;
using System.Windows.Media;
using VideoOS.Platform.UI.Controls;

namespace VideoOS.Platform.UI.ItemPicker.Data
{
    internal class DrarivelConfigItemViewModel : ViewModelBase
    {
        private Item _drarivelItem;
        public Item DrarivelItem
        {
            get { return _drarivelItem; }
            set
            {
                _drarivelItem = value;
                // Only ImageSource is announced; bindings to Title and IconSource are not told
                // that DrarivelItem changed.
                OnPropertyChanged(nameof(ImageSource));
            }
        }

        /// <summary>
        /// Backing list of child nodes; it stays null until it is first read or assigned.
        /// </summary>
        private ObservableCollection<DrarivelConfigItemViewModel> _childItems;
        public ObservableCollection<DrarivelConfigItemViewModel> ChildItems
        {
            get
            {
                // Created on first read so callers and bindings always get a collection, even when
                // no children were ever assigned.
                if (_childItems == null) _childItems = new ObservableCollection<DrarivelConfigItemViewModel>();
                return _childItems;
            }
            set
            {
                // Copies the given items into a new collection instead of keeping the caller's
                // instance, so later changes to the passed collection do not show here. A null
                // value makes the ObservableCollection constructor throw ArgumentNullException.
                _childItems = new ObservableCollection<DrarivelConfigItemViewModel>(value);
                OnPropertyChanged(nameof(ChildItems));
            }
        }

        private bool _autoExpand;
        public bool AutoExpand
        {
            get { return _autoExpand; }
            set
            {
                _autoExpand = value;
                OnPropertyChanged(nameof(AutoExpand));
            }
        }

        /// <summary>
        /// Helper that maps the wrapped item to its icon and image; each node creates its own in
        /// the constructor.
        /// </summary>
        private readonly IconSource _iconSource;

        public DrarivelConfigItemViewModel()
        {
            _iconSource = new IconSource();
        }

        public VideoOSIconSourceBase IconSource
        {
            // Passes DrarivelItem to the helper unchanged, including null before an item is
            // assigned.
            get { return _iconSource.GetIconSource(DrarivelItem); }
        }

        public ImageSource ImageSource
        {
            get
            {
                if (DrarivelItem == null) return null;
                return _iconSource.GetImage(DrarivelItem);
            }
        }

        public string Title
        {
            get
            {
                // Empty rather than null, so text bindings and ToString have a value before an
                // item is assigned.
                if (DrarivelItem == null)
                    return "";

                return DrarivelItem.Name;
            }
        }

        public override string ToString()
        {
            return Title;
        }

        private bool _isSelected;
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                // Only items whose folder type is No can change selection; folder and group nodes
                // silently keep their current state. DrarivelItem must be set first or this throws.
                if (DrarivelItem.FQID.FolderType == FolderType.No)
                {
                    _isSelected = value;
                    OnPropertyChanged(nameof(IsSelected));
                }
            }
        }

        public bool ValidateItemPreset()
        {
            // True only for preset items; DrarivelItem must not be null.
            return DrarivelItem.FQID.Kind == Kind.Preset;
        }
    }
}
