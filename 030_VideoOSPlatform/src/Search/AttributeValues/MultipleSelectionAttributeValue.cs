/*
 * Holds a set of selected Guid ids, plus display strings that are stored separately and set only
 * through the internal SetDisplayValue; the fallback text is built from those strings alone, not
 * from SelectedIds.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace VideoOS.Platform.Search.AttributeValues
{
    /// <summary>
    /// Search attribute value containing guid values.
    /// </summary>
    public class MultipleSelectionAttributeValue : SearchAttributeValue
    {
        private IEnumerable<string> _displayValues;

        /// <inheritdoc />
        public override string FallbackDisplayValue()
        {
            // Before SetDisplayValue is called the field is null, so an empty string is returned.
            if (_displayValues == null) return string.Empty;

            // For display values "A" and "B" this returns "A;B".
            return string.Join(";", _displayValues);
        }

        internal void SetDisplayValue(IEnumerable<string> displayValues)
        {
            _displayValues = displayValues;
        }

        /// <summary>
        /// The selected guid items in the AttributeValue.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public ICollection<Guid> SelectedIds { get; set; } = new Collection<Guid>();
    }
}
