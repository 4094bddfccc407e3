/*
 * Keeps a dictionary of attribute wrappers keyed by trimmed attribute ID, filled from the
 * manager's data set table when the collection is constructed. The field overload of Add creates a
 * new row in that same table before wrapping it, and Remove deletes the row, so the dictionary and
 * the table change together.
 */
using System;
using System.Collections;

namespace VideoOS.Common.Integration.Security
{
    public class SecurityAttributes : DictionaryBase
    {
        protected SecurityManager _manager;

        private SecurityDataSet.SecurityAttributesDataTable _table;

        public SecurityAttributes(SecurityManager manager)
        {
            if (manager == null)
            {
                throw new ArgumentNullException(nameof(manager));
            }

            _manager = manager;

            _table = _manager.DataSet.SecurityAttributes;

            foreach (SecurityDataSet.SecurityAttributesRow row in _table.Rows)
            {
                Add(row);
            }
        }

        public SecurityAttribute this[string name]
        {
            get
            {
                // Lookups use the exact key, so callers must pass the trimmed ID; an unknown key
                // returns null rather than throwing.
                return (SecurityAttribute)Dictionary[name];
            }
        }

        public ICollection Keys
        {
            get
            {
                return Dictionary.Keys;
            }
        }

        public ICollection Values
        {
            get
            {
                return Dictionary.Values;
            }
        }

        public SecurityAttribute Add(string name, string displayName, string description,
            string parentAttribute, string type, bool hasObject, int displayOrder,
            string definition, bool isTimeProfileBased, bool isTimeBackwardBased)
        {
            // The row is added to the table before the key is checked, so a duplicate ID makes
            // Dictionary.Add throw ArgumentException after the new row is already in the table.
            SecurityAttribute attribute = new SecurityAttribute(_manager.DataSet.SecurityAttributes.AddSecurityAttributesRow(DateTime.UtcNow, name, displayName, description, parentAttribute, type, hasObject, displayOrder, definition, isTimeProfileBased, isTimeBackwardBased));
            Dictionary.Add(attribute.ID.Trim(), attribute);

            return attribute;
        }

        public SecurityAttribute Add(SecurityDataSet.SecurityAttributesRow row)
        {
            SecurityAttribute attribute = new SecurityAttribute(row);
            Dictionary.Add(attribute.ID.Trim(), attribute);

            return attribute;
        }

        public bool Contains(string name)
        {
            return Dictionary.Contains(name);
        }

        public void Remove(string Name)
        {
            SecurityAttribute sa = this[Name];
            if (sa != null)
            {
                SecurityDataSet.SecurityAttributesRow r = sa.DataRow;
                // The dictionary entry is removed first, then the row is marked deleted in the
                // data set; an unknown name leaves both untouched.
                Dictionary.Remove(Name);
                r.Delete();
            }
        }
    }
}
