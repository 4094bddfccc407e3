/*
 * Free-text search filter on the alarm ID with a fixed Guid and localized name and description;
 * the criteria factory has a creator registered for this type.
 */
using System;
using VideoOS.SearchAgents.Alarm.Properties;
using VideoOS.Common.SearchAgents.SearchFilters;

namespace VideoOS.SearchAgents.Alarm.SearchFilters
{
    internal class IDSearchFilter : StringSearchFilter
    {
        public IDSearchFilter()
        {
            Id = _id;

            Name = Strings.IDSearchAttributeName;
            Description = Strings.IDSearchAttributeDescription;
        }

        static Guid _id = new Guid("{1FC5A990-7A89-4456-83FB-3472CCFEC1CF}");
    }
}
