/*
 * Free-text filter on the alarm source with a fixed, read-only Guid; the criteria factory maps
 * this type to the source criterion creator.
 */
namespace VideoOS.SearchAgents.AlarmsAgent.SearchFilters
{
    using System;

    using VideoOS.SearchAgents.AlarmsAgent.Properties;
    using VideoOS.SearchAgents.SearchFilters;

    internal class SourceSearchFilter : StringSearchFilter
    {
        private static readonly Guid _id = new Guid("{22A28BC2-4986-44CD-834D-EAC34C033929}");

        public SourceSearchFilter()
        {
            Id = _id;
            Name = Strings.SourceSearchAttributeName;
            Description = Strings.SourceSearchAttributeDescription;
        }
    }
}
