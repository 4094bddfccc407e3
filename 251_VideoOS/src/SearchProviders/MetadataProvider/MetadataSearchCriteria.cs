/*
 * Keeps the attributes picked for a metadata search in a dictionary of string values and turns
 * those values into display text. An attribute must be added through AddAttribute, which stores a
 * default, before SetAttributeValue or GetAttributeValue will accept it; both throw
 * ArgumentException otherwise. Boolean values are held as invariant "True"/"False" text, and
 * enumeration values as a number where 0 means nothing chosen. Of the mutators shown, only
 * SetAttributeValue raises the changed event.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using VideoOS.MetadataIndexingFramework.Common.MetadataProperties;
using VideoOS.Platform.Search;

namespace VideoOS.SearchProviders.MetadataProvider
{
    public class MetadataSearchCriteria : SearchCriteria
    {
        private readonly Dictionary<SearchAttribute, string> _attributes = new Dictionary<SearchAttribute, string>();
        public override IEnumerable<SearchAttribute> Attributes { get { return _attributes.Keys; } }
        public override string GetAttributeDisplayValue(SearchAttribute searchAttribute, string attributeValue)
        {
            var metadataSearchAttribute = searchAttribute as MetadataSearchAttribute;
            if (metadataSearchAttribute != null)
            {
                if (metadataSearchAttribute.Property is BooleanProperty)
                {
                    // Text that is not "True" or "False" (in any letter case) makes
                    // Convert.ToBoolean throw FormatException.
                    return Convert.ToBoolean(attributeValue, CultureInfo.InvariantCulture) ? "Yes" : "No";
                }
                if (metadataSearchAttribute.Property is EnumerationProperty)
                {
                    int i = Convert.ToInt32(attributeValue, CultureInfo.InvariantCulture);
                    // Enumeration values are 1-based with 0 as the empty choice: "2" shows
                    // Values[1], while "0" shows an empty string.
                    return i == 0 ? string.Empty : ((EnumerationProperty)metadataSearchAttribute.Property).Values[i - 1];
                }
            }
            return attributeValue;
        }

        public override void AddAttribute(SearchAttribute searchAttribute)
        {
            string value = string.Empty;
            var metadataSearchAttribute = searchAttribute as MetadataSearchAttribute;
            if (metadataSearchAttribute != null)
            {
                if (metadataSearchAttribute.Property is BooleanProperty)
                {
                    // Seeds the "False" text, which GetAttributeDisplayValue turns back into "No".
                    value = Convert.ToString(false, CultureInfo.InvariantCulture);
                }
                if (metadataSearchAttribute.Property is EnumerationProperty)
                {
                    // Seeds "0", the empty enumeration choice.
                    value = Convert.ToString(0, CultureInfo.InvariantCulture);
                }
            }
            // The indexer overwrites rather than throws, so adding an attribute again resets its
            // value to the default.
            _attributes[searchAttribute] = value;
        }
        public override void RemoveAttribute(SearchAttribute searchAttribute)
        {
            // Removing an attribute that was never added does nothing.
            if (_attributes.ContainsKey(searchAttribute)) _attributes.Remove(searchAttribute);
        }
        public override void SetAttributeValue(SearchAttribute searchAttribute, string attributeValue)
        {
            if (_attributes.ContainsKey(searchAttribute))
            {
                _attributes[searchAttribute] = attributeValue;
                FireChangedEvent();
            }
            else
            {
                throw new ArgumentException("Attribute not found (i.e. not added).", "searchAttribute");
            }
        }

        public override string ValidateAttributeValue(SearchAttribute searchAttribute, string attributeValue)
        {
            // Every value passes; an empty string is returned for any input.
            return string.Empty;
        }
        public override string GetAttributeValue(SearchAttribute searchAttribute)
        {
            string value;
            if (_attributes.TryGetValue(searchAttribute, out value))
            {
                return value;
            }
            throw new ArgumentException("No value found for provided attribute.", "searchAttribute");
        }
    }
}
