using System;
using VideoOS.Administration.WpfControls.Mvvm;
using VideoOS.Administration.WpfControls.Wizards.FirmwareUpdate.Model;

namespace VideoOS.Administration.WpfControls.Wizards.FirmwareUpdate.ViewModel
{
    /// <summary>
    /// View model for a recorder, or for all recorders, in the firmware update wizard.
    /// </summary>
    public class RecorderDetailsFirmwareViewModel : NotifyPropertyChangedBase, ICloneable
    {
        public RecorderDetailsFirmwareViewModel(RecorderObjectDetails details, bool allRecorders)
        {
            // Details may be null only for the instance that stands for all recorders.
            if (!allRecorders && (details == null))
            {
                throw new ArgumentNullException(nameof(details));
            }

            Details = details;
            AllRecorders = allRecorders;
        }

        /// <summary>Initializes a new instance of the <see cref="RecorderDetailsFirmwareViewModel" /> class. </summary>
        /// <param name="allRecorders">If <see langword="true" />, then this instance represents all recorders.</param>
        public RecorderDetailsFirmwareViewModel(bool allRecorders)
        {
            AllRecorders = allRecorders;
        }

        /// <summary>
        /// The all-recorders instance uses Guid.Empty as its id; an individual instance needs
        /// Details, or this throws.
        /// </summary>
        public Guid Id => AllRecorders ? Guid.Empty : Details.Id;

        /// <summary>
        /// This throws on an instance without Details, such as one built through the constructor
        /// that takes only the flag.
        /// </summary>
        public string Name => Details.Name;

        public bool AllRecorders { get; }

        public RecorderObjectDetails Details { get; }

        #region Equality

        /// <summary>
        /// Comparasion for instances inside a HashSet.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns>
        /// Result of comparasion.
        /// </returns>
        /// <remarks>GetHashCode() needs to be consistent with the items being equal</remarks>
        protected bool Equals(RecorderDetailsFirmwareViewModel other)
        {
            if (other == null)
            {
                return false;
            }

            // Two all-recorders instances are always equal; otherwise equality is by recorder id
            // alone.
            return (this.AllRecorders && other.AllRecorders) || (this.Id == other.Id);
        }

        /// <summary>Equaling objects.</summary>
        /// <param name="obj">The object.</param>
        /// <returns>
        ///   <see langword="true" /> if the objects are equal, <see langword="false" /> if not.
        /// </returns>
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

            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return Equals((RecorderDetailsFirmwareViewModel)obj);
        }

        /// <summary>Gets the hash code.</summary>
        /// <returns>
        /// The hash code.
        /// </returns>
        public override int GetHashCode()
        {
            if (AllRecorders || Details != null)
            {
                // A hash based on Id is consistent with Equals, which compares ids; all-recorders
                // instances share the Guid.Empty id.
                return Id.GetHashCode();
            }

            // Must be "AllRecorders" property, because AllRecorders is the part of Equals
            // and is used to distinguish between All and Individual recorders
            return AllRecorders.GetHashCode(); 
        }

        #endregion Equality

        #region Cloneable

        /// <summary>
        /// Create a clone of <see cref="RecorderDetailsFirmwareViewModel"/>.
        /// </summary>
        /// <returns>
        /// A clone of this RecorderDetailsFirmwareViewModel.
        /// </returns>
        public object Clone()
        {
            // Details is shared and not copied, so the clone and the original refer to the same
            // details object.
            return new RecorderDetailsFirmwareViewModel(this.Details, this.AllRecorders);
        }

        #endregion Cloneable
    }
}
