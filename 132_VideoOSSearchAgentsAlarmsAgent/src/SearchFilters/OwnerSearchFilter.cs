/*
 * Free-text filter on the alarm owner with its own fixed Guid; the criteria factory maps this type
 * to the owner criterion creator.
 */
namespace VideoOS.SearchAgents.AlarmsAgent.SearchFilters
{
    using System;

    using VideoOS.SearchAgents.AlarmsAgent.Properties;
    using VideoOS.SearchAgents.SearchFilters;

    internal class OwnerSearchFilter : StringSearchFilter
    {
        static Guid _id = new Guid("{A0C5FD5F-C715-458E-A4AF-D19C6FBAC0F7}");

        public OwnerSearchFilter()
        {
            Id = _id;
            Name = Strings.OwnerSearchAttributeName;
            Description = Strings.OwnerSearchAttributeDescription;
        }
    }
}
