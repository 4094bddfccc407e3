/*
 * Free-text search filter on the alarm owner with a fixed Guid and localized name and description;
 * the criteria factory has a creator registered for this type.
 */
using System;
using VideoOS.SearchAgents.Alarm.Properties;
using VideoOS.Common.SearchAgents.SearchFilters;

namespace VideoOS.SearchAgents.Alarm.SearchFilters
{
    internal class OwnerSearchFilter : StringSearchFilter
    {
        public OwnerSearchFilter()
        {
            Id = _id;

            Name = Strings.OwnerSearchAttributeName;
            Description = Strings.OwnerSearchAttributeDescription;
        }

        static Guid _id = new Guid("{A0C5FD5F-C715-458E-A4AF-D19C6FBAC0F7}");
    }
}
