using System;
using VideoOS.Shared.Security.DataSet;

namespace VideoOS.Shared.Security
{
    /// <summary>
    /// Class repesenting a SercurityAttribute
    /// </summary>
    public class SecurityAttribute
    {
        /// <summary>
        /// Wraps one row of the security dataset; every property reads or writes that row directly,
        /// so changes land in the dataset at once.
        /// </summary>
        SecurityDataset.SecurityAttributesRow _row;
        SecurityAttributeDefinition _definition;
        IComparable _Tag;

        /// <summary>
        /// Access the raw row where this type of SecurityAttribute is stored
        /// </summary>
        public SecurityDataset.SecurityAttributesRow DataRow
        {
            get { return _row; }
        }

        /// <summary>
        /// Access/Modify the description of the SecurityAttribute
        /// </summary>
        public string Description
        {
            get { return _row.Description; }
            set { _row.Description = value; }
        }

        /// <summary>
        /// Access/Modify the ID of the SecurityAttribute.
        /// The ID is used when referencing the SecurityAttribute in Sections.
        /// </summary>
        public string ID
        {
            // Trimmed on read because stored values may carry padding; the setter stores the value
            // as given, so a padded ID reads back shorter than it was written.
            get { return _row.SecurityAttributeID.Trim(); }
            set { _row.SecurityAttributeID = value; }
        }
        
        /// <summary>
        /// Access/Modify the name of the SecurityAttribute
        /// </summary>
        public string Name
        {
            get { return _row.Name.Trim(); }
            set { _row.Name = value; }
        }

        /// <summary>
        /// Access/Modify the parent name of the SecurityAttribute.
        /// Specifying a ParentName will place the SecurityAttribute as a child of the defined SecurityAttribute with corresponding Name.
        /// Setting ParentName to null will place the SecurityAttribute at the root level.
        /// </summary>
        public string ParentName
        {
            // Trim is called on the stored value, so a row with no parent name must still hold a
            // string here for this getter to return.
            get { return _row.ParentSecurityAttributeName.Trim(); }
            // The value is stored as given, so null reaches the row to mark the root level.
            set { _row.ParentSecurityAttributeName = value; }
        }

        /// <summary>
        /// Access/Modify the type of security (targetdevices, userdefined, systems etc)
        /// </summary>
        public string Type
        {
            get { return _row.SecurityType.Trim(); }
            set { _row.SecurityType = value; }
        }

        /// <summary>
        /// Access/Modify the display order of this SecurityAttribute.
        /// One SecurityAttribute dictates where it should be placed relative to other SecurityAttributes of the same Type and Level (ie. relative to its siblings).
        /// </summary>
        public int DisplayOrder
        {
            get { return _row.DisplayOrder; }
            set { _row.DisplayOrder = value; }
        }

        /// <summary>
        /// Access/Modify the definition String. This string is used by the Application to let the user specify the settings he wants for this kind of SecurityAttribute.
        /// </summary>
        public SecurityAttributeDefinition Definition
        {
            get
            {
                // Built once from the row's Definition and cached; later changes to the row's
                // Definition are not seen by this object.
                if (_definition == null)
                {
                    _definition = new SecurityAttributeDefinition(_row.Definition);
                }
                return _definition;
            }
        }

        /// <summary>
        /// Use SecurityAttribute to identify a given Object. A GroupSecurityAttribute has an Object element.
        /// </summary>
        public bool HasObject
        {
            get { return _row.HasObject; }
            set
            {
                _row.HasObject = value;
            }
        }

        /// <summary>
        /// Used to store temporary data
        /// </summary>
        public IComparable Tag
        {
            // Held only on this object, never written to the row, so it is lost when the wrapper
            // is rebuilt.
            get { return _Tag; }
            set { _Tag = value; }
        }

        /// <summary>
        /// Create a SecurityAttribute based on a data row
        /// </summary>
        public SecurityAttribute(SecurityManager manager, SecurityDataset.SecurityAttributesRow dataRow)
        {
            // The manager argument is not kept; only the row is stored.
            _row = dataRow;
        }
    }
}
