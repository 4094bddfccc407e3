/*
 * Wraps one row of the security attributes table so callers read and write its columns through
 * typed properties. Every setter writes straight into the row, so changes land in the data set
 * that owns the row. String getters trim the stored value, while setters store it as given. The
 * definition column is parsed lazily into a cached object, and Tag lives only in this wrapper, not
 * in the row.
 */
using System;

namespace VideoOS.Common.Integration.Security
{
    public class SecurityAttribute
    {
        private SecurityDataSet.SecurityAttributesRow _row;

        private SecurityAttributeDefinition _definition;

        private IComparable _Tag;

        /// <summary>
        /// Exposes the wrapped row itself, which the collection uses to delete the row when the
        /// attribute is removed.
        /// </summary>
        public SecurityDataSet.SecurityAttributesRow DataRow => _row;

        public string Description
        {
            get
            {
                return _row.Description;
            }

            set
            {
                _row.Description = value;
            }
        }

        /// <summary>
        /// The collection keys each wrapper by this trimmed value, so a stored "ABC  " is found
        /// under "ABC".
        /// </summary>
        public string ID
        {
            get
            {
                return _row.SecurityAttributeID.Trim();
            }

            set
            {
                _row.SecurityAttributeID = value;
            }
        }

        public string Name
        {
            get
            {
                return _row.Name.Trim();
            }

            set
            {
                _row.Name = value;
            }
        }

        /// <summary>
        /// Unlike the other string setters, this one rejects null with ArgumentNullException before
        /// writing to the row.
        /// </summary>
        public string ParentName
        {
            get
            {
                return _row.ParentSecurityAttributeName.Trim();
            }

            set
            {
                if (value == null)
                    throw new ArgumentNullException(nameof(value));
                _row.ParentSecurityAttributeName = value.ToString();
            }
        }

        public string Type
        {
            get
            {
                return _row.SecurityType.Trim();
            }

            set
            {
                _row.SecurityType = value;
            }
        }

        public int DisplayOrder
        {
            get
            {
                return _row.DisplayOrder;
            }

            set
            {
                _row.DisplayOrder = value;
            }
        }

        public SecurityAttributeDefinition Definition
        {
            get
            {
                // Parsed on first access and then cached, so later changes to the row's Definition
                // column are not seen by this instance.
                if (_definition == null)
                {
                    _definition = new SecurityAttributeDefinition(_row.Definition);
                }

                return _definition;
            }
        }

        public bool HasObject
        {
            get
            {
                return _row.HasObject;
            }

            set
            {
                _row.HasObject = value;
            }
        }

        public bool IsTimeProfileBased
        {
            get
            {
                return _row.TimeProfileBased;
            }

            set
            {
                _row.TimeProfileBased = value;
            }
        }

        public bool IsTimeBackwardBased
        {
            get
            {
                return _row.TimeBackwardBased;
            }

            set
            {
                _row.TimeBackwardBased = value;
            }
        }

        /// <summary>
        /// A caller-defined value kept only on this wrapper; it is not stored in the row, so a new
        /// wrapper made for the same row starts without it.
        /// </summary>
        public IComparable Tag
        {
            get
            {
                return _Tag;
            }

            set
            {
                _Tag = value;
            }
        }

        public SecurityAttribute(SecurityDataSet.SecurityAttributesRow dataRow)
        {
            _row = dataRow;
        }
    }
}
