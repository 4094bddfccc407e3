/*
 * Wraps one metadata property as a search attribute and chooses its edit control from the
 * property's type and input mode. The constructor names the attribute after the property key and,
 * for enumeration properties, builds one entry per value. CreateEditControl offers those entries
 * in a multiple-selection list unless the property uses enumeration points.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using VideoOS.MetadataIndexingFramework.Common.MetadataProperties;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.Controls.Criteria;

namespace VideoOS.SearchProviders.MetadataProvider
{
    [ExcludeFromCodeCoverage]
    class MetadataSearchAttribute : SearchAttribute
    {
        public PropertyBase Property { get; }
        public IEnumerable<ItemEntry> EnumerationEntries { get; }

        public MetadataSearchAttribute(PropertyBase property)
        {    
            Property = property;
            Name = property.Key;
            var entries = new List<ItemEntry>();
            if (Property is EnumerationProperty)
            {
                var enumerationProperty = (Property as EnumerationProperty);
                // Each entry gets a fresh Guid, so entry Ids differ between attributes built from
                // the same property.
                entries.AddRange(enumerationProperty.Values.Select(value => new ItemEntry {DisplayValue = value, Id = System.Guid.NewGuid()}));
            }
            // Non-enumeration properties get an empty list, not null.
            EnumerationEntries = entries;
        }

        public override SearchAttributeEditControl CreateEditControl()
        {
            if (Property is BooleanProperty)
            {
                return new CheckBoxAttributeEditControl();
            }

            if (Property is FloatProperty)
            {
                var floatProperty = (FloatProperty) Property;
                // Either range mode gives a range selector bounded by MinValue and MaxValue.
                // TextBox mode gives free text, and any other mode falls through to a slider with
                // the same bounds.
                if (Property.InputMode == InputMode.MinMaxRange || Property.InputMode == InputMode.MinAndMaxRange)
                {
                    return new RangeSelectorAttributeEditControl
                    {
                        RangeSelector =
                        {
                            MinValue = floatProperty.MinValue,
                            MaxValue = floatProperty.MaxValue
                        }
                    };
                }
                if (Property.InputMode == InputMode.TextBox)
                {
                    return new TextBoxAttributeEditControl();
                }
                return new SliderAttributeEditControl
                {
                    Minimum = floatProperty.MinValue,
                    Maximum = floatProperty.MaxValue
                };
            }

            if (Property is TextProperty)
            {
                return new TextBoxAttributeEditControl();
            }
            
            if (Property is EnumerationProperty)
            {
                if (Property.InputMode == InputMode.EnumerationPoints)
                {
                    // The slider steps by one from 0 up to the value count, so three values give
                    // positions 0 to 3.
                    return new SliderAttributeEditControl
                    {
                        Minimum = 0,
                        Maximum = ((EnumerationProperty) Property).Values.Count,
                        SmallChange = 1,
                        LargeChange = 1,
                        StepSize = 1
                    };
                }

                var attributeEditControl = new MultipleSelectionAttributeEditControl();
                foreach (var entry in EnumerationEntries)
                {
                    attributeEditControl.Items.Add(entry);
                }
                return attributeEditControl;
            }

            // Property types not handled above get no edit control.
            return null;
        }
    }
}
