/*
 * Converts between the platform's Property objects and ACProperty in both directions by copying
 * Key and Value into new objects. A null sequence gives an empty list, and null elements are
 * skipped, so the output can be shorter than the input.
 */
using System.Collections.Generic;
using VideoOS.Platform.AccessControl.Plugin;
using VDataProp = VideoOS.Platform.Data.Property;

namespace VideoOS.Platform.AccessControl.Internal.Util
{
    public class PropertyConverter
    {
        public static IEnumerable<ACProperty> ToACProperties(IEnumerable<VDataProp> properties)
        {
            List<ACProperty> propertyList = new List<ACProperty>();

            // The result is a fully built list rather than a lazy sequence, so the input is
            // enumerated once, at call time.
            if (properties != null)
            {
                foreach (VDataProp property in properties)
                {
                    if (property != null)
                     propertyList.Add(new ACProperty(property.Key, property.Value));
                }
            }

            return propertyList;
        }

        public static IEnumerable<VDataProp> ToProperties(IEnumerable<ACProperty> properties)
        {
            List<VDataProp> propertyList = new List<VDataProp>();

            if (properties != null)
            {
                foreach (ACProperty property in properties)
                {
                    if (property != null)
                        propertyList.Add(new VDataProp() { Key = property.Key, Value = property.Value });
                }
            }

            return propertyList;
        }
    }
}
