/*
 * Supplies a search criteria object with no attributes: the attribute list stays empty, add,
 * remove and set calls do nothing, and every display, validation and value lookup returns an empty
 * string.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using VideoOS.Platform.Search;

namespace VideoOS.SearchProviders.RecordingsProvider
{
    /// <summary>
    /// Search criteria for recordings
    /// This plug-in does not support a specific search condition (AdministratorDesigned or UserDesigned)
    /// </summary>
    public class RecordingsSearchCriteria : SearchCriteria
    {
        public override string GetAttributeDisplayValue(SearchAttribute searchAttribute, string attributeValue)
        {
            return string.Empty;
        }

        /// <summary>
        /// Built once per instance as a read-only wrapper over an empty list, so enumerating it
        /// yields nothing whatever was passed to AddAttribute or SetAttributeValue.
        /// </summary>
        public override IEnumerable<SearchAttribute> Attributes { get; } = new ReadOnlyCollection<SearchAttribute>(new List<SearchAttribute>());
        public override void AddAttribute(SearchAttribute searchAttribute)
        {
        }

        public override void RemoveAttribute(SearchAttribute searchAttribute)
        {
        }
        public override void SetAttributeValue(SearchAttribute searchAttribute, string attributeValue)
        {
        }

        public override string ValidateAttributeValue(SearchAttribute searchAttribute, string attributeValue)
        {
            return string.Empty;
        }

        public override string GetAttributeValue(SearchAttribute searchAttribute)
        {
            return string.Empty;
        }
    }
}
