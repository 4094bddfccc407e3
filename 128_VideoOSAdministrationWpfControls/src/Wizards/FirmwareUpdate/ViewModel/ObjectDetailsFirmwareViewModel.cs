/*
 * Wraps a HardwareObjectDetails record for the firmware update wizard's lists. It exposes the
 * record's fields directly and also as SmartSortString values for sorting, and adds two bindable
 * flags for filtering and selection. Identity is the details' Id combined with the ObjectType
 * given at construction, so a recorder entry and a hardware entry sharing an Id are not equal.
 */
using System;
using VideoOS.Administration.WpfControls.Mvvm;
using VideoOS.Administration.WpfControls.Mvvm.Sort;
using VideoOS.Administration.WpfControls.Wizards.FirmwareUpdate.Model;

namespace VideoOS.Administration.WpfControls.Wizards.FirmwareUpdate.ViewModel
{
    /// <summary>
    /// View model representing the details of an object shown in the firmware update wizard.
    /// </summary>
    public class ObjectDetailsFirmwareViewModel : NotifyPropertyChangedBase
    {
        public enum ObjectType
        {
            Recorder,
            Hardware
        }

        public const string PropertyName = "Name";
        public const string PropertySortName = "SortName";
        public const string PropertySortModelName = "SortModelName";
        public const string PropertySortAddress = "SortAddress";
        public const string PropertySortRecorderName = "SortRecorderName";
        public const string PropertyManufacturer = "ManufacturerName";
        public const string PropertyModelName = "ModelName";
        public const string PropertyAddress = "Address";
        public const string PropertyRecorderName = "RecorderName";
        public const string PropertyId = "Id";

        /// <summary>
        /// Compared in Equals and mixed into GetHashCode alongside Id.
        /// </summary>
        private readonly ObjectType _type;
        private bool _includedInFilter;
        private bool _isSelected;

        /// <summary>
        /// Construct a view model that represents data in the view
        /// </summary>
        /// <param name="details">data details collected in update firmware wizard.</param>
        /// <param name="type">view type</param>
        public ObjectDetailsFirmwareViewModel(HardwareObjectDetails details, ObjectType type)
        {
            _type = type;
            // Null details throw here, before any sort string is built from them.
            Details = details ?? throw new ArgumentNullException(nameof(details));
            // The sort strings are built once from the values present at construction.
            SortAddress = new SmartSortString(Details.Address); 
            SortName = new SmartSortString(Details.Name);
            SortRecorderName = new SmartSortString(Details.RecorderName);
            SortModelName = new SmartSortString(Details.ModelName);
        }

        public SmartSortString SortName { get; }
        public SmartSortString SortAddress { get; }
        public SmartSortString SortRecorderName { get; }

        public SmartSortString SortModelName { get; }

        public Guid Id => Details.Id;
        public string Name => Details.Name;
        public string ManufacturerName => Details.Manufacturer;
        public string ModelName => Details.ModelName;
        public string Address => Details.Address;
        public string RecorderName => Details.RecorderName;
        public Guid RecorderId => Details.RecorderId;
        /// <summary>
        /// True only when no unsupported reason is recorded; any non-null reason, even an empty
        /// one, marks the hardware as unsupported.
        /// </summary>
        public bool FirmwareUpdateSupported => Details.FirmwareUpdateUnsupportedReason == null;

        public HardwareObjectDetails Details { get; }

        public bool IncludedInFilter
        {
            get => _includedInFilter;
            // Raises PropertyChanged on every set, even when the value does not change.
            set
            {
                _includedInFilter = value;
                OnPropertyChanged(nameof(IncludedInFilter));
            }
        }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }
        /// <summary>
        /// Only the Id and the object type are compared; names, addresses and the two flags are
        /// ignored.
        /// </summary>
        protected bool Equals(ObjectDetailsFirmwareViewModel other)
        {
            if (other == null)
            {
                return false;
            }

            return Id == other.Id && _type == other._type;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The exact runtime type must match, so a derived instance never equals a base
            // instance with the same Id and type.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((ObjectDetailsFirmwareViewModel)obj);
        }

        public override int GetHashCode()
        {
            {
                // Hashes the same two fields that Equals compares, so equal objects get equal
                // hashes. The Id hash is multiplied by 397 before the XOR, and any overflow wraps
                // silently in the default unchecked context.
                return (Id.GetHashCode() * 397) ^ (int)_type;
            }
        }
    }
}
