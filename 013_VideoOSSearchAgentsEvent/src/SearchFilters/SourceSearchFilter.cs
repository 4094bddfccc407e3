using System;
using VideoOS.Common.SearchAgents.SearchFilters;
using VideoOS.SearchAgents.Event.Properties;

namespace VideoOS.SearchAgents.Event.SearchFilters
{
    //implement your filter - complete public interface SearchFilter API
    internal class SourceSearchFilter : StringSearchFilter
    {
        /// <summary>
        /// Fixed Guid keeps the source filter's identity stable; behaviour comes from
        /// StringSearchFilter.
        /// </summary>
        private static readonly Guid _id = new Guid("{7DD94249-518A-4AC7-ACCB-978DA973C7D7}");

        //constructor should create SearchFilter with some random Guid and all required filter properties (like minConfidence, maxConfidence)
        public SourceSearchFilter()
        {
            Id = _id;
            Name = Strings.SourceSearchAttributeName;
            Description = Strings.SourceSearchAttributeDescription;
        }
    }
}
