/*
 * Wraps one HardwareObjectDetails for display in lists. It passes the detail fields through and
 * adds SmartSortString copies of the name, address, recorder name and model for sorting. Selection
 * and filter state live here rather than in the details, and setting either raises
 * PropertyChanged. Equality and hashing use the details Id plus the object type, so the same Id
 * under a different type counts as a different item.
 */
using System;
using VideoOS.Administration.WpfControls.Mvvm;
using VideoOS.Administration.WpfControls.Mvvm.Sort;

namespace VideoOS.Administration.WpfControls.Wizards.ChangeHardwarePassword
{
    public class ObjectDetailsViewModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Within this class, the type is used only in equality and hashing.
        /// </summary>
        public enum ObjectType
        {
            Recorder = 0,
            Hardware = 1,
            Storage = 2
        }

        public const string PropertyName = nameof(Name);
        public const string PropertySortName = nameof(SortName);
        public const string PropertySortModelName = nameof(SortModelName);
        public const string PropertySortAddress = nameof(SortAddress);
        public const string PropertySortRecorderName = nameof(SortRecorderName);
        public const string PropertySortPasswordLastChanged = "SortPasswordLastChanged";
        public const string PropertyModelName = nameof(ModelName);
        public const string PropertyAddress = nameof(Address);
        public const string PropertyRecorderName = nameof(RecorderName);
        public const string PropertyTooltip = nameof(Tooltip);
        public const string PropertyPasswordLastChangeDate = nameof(PasswordLastChangeDate);
        public const string PropertyId = nameof(Id);
        public const string PropertyNewPassword = nameof(NewPassword);

        private readonly ObjectType m_type;
        private bool m_includedInFilter;
        private bool m_isSelected;

        public ObjectDetailsViewModel(HardwareObjectDetails details, ObjectType type)
        {
            if (details == null) throw new ArgumentNullException(nameof(details));
            m_type = type;
            Details = details;

            // The sort keys are built once here from the details and are not refreshed afterwards.
            SortAddress = new SmartSortString(Details.Address);
            SortName = new SmartSortString(Details.Name);
            SortRecorderName = new SmartSortString(Details.RecorderName);
            SortModelName = new SmartSortString(Details.ModelName);
        }

        public Guid Id => Details.Id;

        public SmartSortString SortName { get; }

        public SmartSortString SortAddress { get; }

        public SmartSortString SortRecorderName { get; }

        public SmartSortString SortModelName { get; }

        public string Name => Details.Name;

        public string ModelName => Details.ModelName;

        public string Address => Details.Address;

        /// <summary>
        /// Converted to local time on each read; null stays null.
        /// </summary>
        public DateTime? PasswordLastChangeDate => Details.PasswordLastChangeDate?.ToLocalTime();

        public string RecorderName => Details.RecorderName;

        public string Tooltip => Details.Tooltip;

        public Guid RecorderId => Details.RecorderId;

        public HardwareObjectDetails Details { get; }

        public string NewPassword => Details.NewPassword;

        public int? MinPasswordLength => Details.MinPasswordLength;

        public int? MaxPasswordLength => Details.MaxPasswordLength;

        public bool PasswordChangeSupported => Details.PasswordChangeSupported;

        public PasswordChangeUnsupportedReason? PasswordChangeUnsupportedReason => Details.PasswordChangeUnsupportedReason;

        public bool IncludedInFilter
        {
            get => m_includedInFilter;
            // Raises PropertyChanged on every set, even when the value does not change.
            set
            {
                m_includedInFilter = value;
                OnPropertyChanged(nameof(IncludedInFilter));
            }
        }

        public bool IsSelected
        {
            get => m_isSelected;
            // Raises PropertyChanged on every set, the same as IncludedInFilter.
            set
            {
                m_isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }

        protected bool Equals(ObjectDetailsViewModel other)
        {
            if (other == null) return false;
            // Two view models are equal when both Id and type match; selection, filter state and
            // every other field are ignored.
            return Id == other.Id && m_type == other.m_type;
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((ObjectDetailsViewModel)obj);
        }

        public override int GetHashCode()
        {
            // Example: for a Hardware item, the Id hash times 397 is XORed with 1. The
            // multiplication can overflow and wraps in the default unchecked context.
            return (Id.GetHashCode() * 397) ^ (int)m_type;
        }
    }
}
