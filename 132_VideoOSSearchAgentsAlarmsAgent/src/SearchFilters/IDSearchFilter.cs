/*
 * Free-text filter on the alarm ID with a fixed Guid; the criteria factory maps this type to the
 * ID criterion creator.
 */
namespace VideoOS.SearchAgents.AlarmsAgent.SearchFilters
{
    using System;

    using VideoOS.SearchAgents.AlarmsAgent.Properties;
    using VideoOS.SearchAgents.SearchFilters;

    internal class IDSearchFilter : StringSearchFilter
    {
        static Guid _id = new Guid("{1FC5A990-7A89-4456-83FB-3472CCFEC1CF}");

        public IDSearchFilter()
        {
            Id = _id;
            Name = Strings.IDSearchAttributeName;
            Description = Strings.IDSearchAttributeDescription;
        }
    }
}
