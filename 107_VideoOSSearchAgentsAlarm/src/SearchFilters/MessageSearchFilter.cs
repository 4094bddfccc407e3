/*
 * Multi-selection filter whose choices are alarm message strings keyed by Guid. It shows its
 * selection as text, and each choice's label is the message itself. The public constructor chains
 * to the private one, which sets the fixed id, name and description, and then stores the messages
 * as the choices.
 */
using System;
using System.Collections.Generic;
using VideoOS.SearchAgents.Alarm.Properties;
using VideoOS.Common.SearchAgents.SearchFilters;
using VideoOS.Platform.Search.FilterConfigurations;

namespace VideoOS.SearchAgents.Alarm.SearchFilters
{
    internal class MessageSearchFilter : MultiSelectionSearchFilter<string>
    {
        MessageSearchFilter()
        {
            Id = _id;

            Name = Strings.MessageSearchAttributeName;
            Description = Strings.MessageSearchAttributeDescription;
        }

        public MessageSearchFilter(IReadOnlyDictionary<Guid, string> alarmMessages) : this()
        {
            SearchItems = alarmMessages;
        }

        public override FilterConfigurationBase GetFilterConfiguration()
        {
            var filterConfiguration = base.GetFilterConfiguration();
            // Takes the base configuration and switches only its display mode to text.
            filterConfiguration.DisplayMode = EditControlDisplayMode.Text;
            return filterConfiguration;
        }

        protected override string GetSearchItemStringValue(string searchItem)
        {
            return searchItem;
        }

        static Guid _id = new Guid("{0B03D2D9-6765-482F-81AD-25DB608BEE77}");
    }
}
