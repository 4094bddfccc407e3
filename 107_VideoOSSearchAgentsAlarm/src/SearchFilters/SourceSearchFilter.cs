/*
 * Free-text search filter on the alarm source with a fixed read-only Guid and localized name and
 * description; the criteria factory has a creator registered for this type.
 */
using System;
using VideoOS.SearchAgents.Alarm.Properties;
using VideoOS.Common.SearchAgents.SearchFilters;

namespace VideoOS.SearchAgents.Alarm.SearchFilters
{
    internal class SourceSearchFilter : StringSearchFilter
    {
        public SourceSearchFilter()
        {
            Id = _id;

            Name = Strings.SourceSearchAttributeName;
            Description = Strings.SourceSearchAttributeDescription;
        }

        static readonly Guid _id = new Guid("{22A28BC2-4986-44CD-834D-EAC34C033929}");
    }
}
