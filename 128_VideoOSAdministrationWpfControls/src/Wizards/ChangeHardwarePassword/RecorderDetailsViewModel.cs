/*
 * Wraps either one recorder or the "all recorders" choice for the hardware-selection filter. Name
 * shows a resource text for the "all" entry. Equality treats any two "all" entries as equal and
 * otherwise compares Id.
 */
using System;
using VideoOS.Administration.WpfControls.Mvvm;
using VideoOS.Administration.WpfControls.Wizards.ChangeHardwarePassword.View;

namespace VideoOS.Administration.WpfControls.Wizards.ChangeHardwarePassword
{
    public class RecorderDetailsViewModel : NotifyPropertyChangedBase, ICloneable
    {
        private readonly RecorderObjectDetails m_details;
        private readonly bool m_allRecorders;

        public RecorderDetailsViewModel(RecorderObjectDetails details, bool allRecorders)
        {
            // Details may be null only for the "all recorders" entry.
            if (!allRecorders && details == null)
            {
                throw new ArgumentNullException(nameof(details));
            }

            m_details = details;
            m_allRecorders = allRecorders;
        }

        /// <summary>
        /// Leaves Details null.
        /// </summary>
        public RecorderDetailsViewModel(bool allRecorders)
        {
            m_allRecorders = allRecorders;
        }

        /// <summary>
        /// The "all" entry reports Guid.Empty.
        /// </summary>
        public Guid Id => AllRecorders ? Guid.Empty : m_details.Id;

        public string Name => AllRecorders ? Resources.Page_SelectHardware_RecordingFilter_All : m_details.Name;

        public bool AllRecorders => m_allRecorders;

        public RecorderObjectDetails Details => m_details;

        protected bool Equals(RecorderDetailsViewModel other)
        {
            if (other == null)
                return false;
            // Because && binds tighter than ||, two "all" entries are equal. In every other case
            // the Ids are compared, so an "all" entry (Guid.Empty) also matches a recorder whose
            // Id is Guid.Empty.
            return AllRecorders && other.AllRecorders || Id == other.Id;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // Requires the exact runtime type, so a subclass instance never equals a base
            // instance.
            if (obj.GetType() != GetType())
                return false;
            return Equals((RecorderDetailsViewModel)obj);
        }

        public override int GetHashCode()
        {
            if (m_details != null)
            {
                // This delegates to RecorderObjectDetails, which hashes on Id only.
                return m_details.GetHashCode();
            }

            return AllRecorders.GetHashCode();
        }

        public object Clone()
        {
            // The new wrapper shares the same details instance.
            return new RecorderDetailsViewModel(m_details, m_allRecorders);
        }
    }
}
