/*
 * Wraps an ObjectDetails record for display, passing through its id, name and description and
 * adding SmartSortString copies of the name and description for sorting. The ObjectType given at
 * construction is used only by equality and hashing. Two wrappers are equal when both the details
 * Id and the type match, so the same Guid wrapped as different types stays distinct in sets and
 * dictionary keys.
 */
using System;
using VideoOS.Administration.WpfControls.Mvvm;
using VideoOS.Administration.WpfControls.Mvvm.Sort;

namespace VideoOS.Administration.WpfControls.Wizards.MoveHardware
{
    public class ObjectDetailsViewModel : NotifyPropertyChangedBase
    {
        #region Notify properties
        /// <summary>
        /// Name of the property 'Name'
        /// </summary>
        public const string PropertyName = @"Name";
        public const string PropertySortName = @"SortName";
        public const string PropertySortDescription = @"SortDescription";

        /// <summary>
        /// Name of the property 'Description'
        /// </summary>
        public const string PropertyDescription = @"Description";

        /// <summary>
        /// Name of the property 'Id'
        /// </summary>
        public const string PropertyId = @"Id";
        #endregion

        #region Nested type: ObjectType

        public enum ObjectType
        {
            Recorder = 0,
            Hardware,
            Storage
        }

        #endregion

        #region Private fields

        private readonly ObjectDetails m_details;
        private readonly ObjectType m_type;
        private readonly SmartSortString m_sortName;
        private readonly SmartSortString m_sortDescription;

        #endregion

        #region Constructors

        public ObjectDetailsViewModel(ObjectDetails details, ObjectType type)
        {
            if (details == null)
            {
                throw new ArgumentNullException("details");
            }
            m_type = type;
            m_details = details;
            // The sort keys are built once, from the values the details hold at construction, and
            // are not rebuilt later.
            m_sortDescription = new SmartSortString(m_details.Description);
            m_sortName = new SmartSortString(m_details.Name);
        }

        #endregion

        #region Public properties

        public Guid Id
        {
            get { return m_details.Id; }
        }

        public SmartSortString SortName
        {
            get { return m_sortName; }
        }

        public SmartSortString SortDescription
        {
            get { return m_sortDescription; }
        }

        public string Name
        {
            get { return m_details.Name; }
        }
        public string Description
        {
            get { return m_details.Description; }
        }

        public ObjectDetails Details
        {
            get { return m_details; }
        }
        #endregion

        /// <summary>
        /// Equality ignores name and description: only Id and type decide.
        /// </summary>
        protected bool Equals(ObjectDetailsViewModel other)
        {
            if (other == null)
            {
                return false;
            }

            return Id == other.Id && m_type == other.m_type;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // Requires the exact same runtime type, so a derived instance never equals a base
            // instance with the same Id and type. This keeps Equals symmetric.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((ObjectDetailsViewModel) obj);
        }

        public override int GetHashCode()
        {
            // Agrees with Equals because it combines the same two values. Equal wrappers share Id
            // and type and so hash alike. Multiplying by 397 before the XOR keeps the small enum
            // value from mixing only with the raw low bits of the id hash.
            return (Id.GetHashCode()*397) ^ (int) m_type;
        }
    }
}
