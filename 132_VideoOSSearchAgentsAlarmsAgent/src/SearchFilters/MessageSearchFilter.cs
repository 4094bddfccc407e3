/*
 * Multi-selection filter whose choices are alarm messages keyed by Guid, and each message text is
 * shown as it is. The criteria factory has no creator for this type, so selecting messages adds no
 * alarm criterion in AlarmProvider.
 */
namespace VideoOS.SearchAgents.AlarmsAgent.SearchFilters
{
    using System;
    using System.Collections.Generic;

    using VideoOS.Platform;
    using VideoOS.Platform.Search;
    using VideoOS.Platform.Search.FilterValues;
    using VideoOS.SearchAgents.AlarmsAgent.Properties;
    using VideoOS.SearchAgents.SearchFilters;

    internal class MessageSearchFilter : MultiSelectionSearchFilter<string>
    {
        static Guid _id = new Guid("{0B03D2D9-6765-482F-81AD-25DB608BEE77}");

        private MessageSearchFilter()
        {
            Id = _id;
            Name = Strings.MessageSearchAttributeName;
            Description = Strings.MessageSearchAttributeDescription;
            // Inline editing is switched off for this list of choices.
            UseInlineEdit = false;
        }

        public MessageSearchFilter(IReadOnlyDictionary<Guid, string> alarmMessages)
            : this()
        {
            SearchItems = alarmMessages;
        }

        protected override string GetSearchItemStringValue(string searchItem)
        {
            return searchItem;
        }
    }
}
