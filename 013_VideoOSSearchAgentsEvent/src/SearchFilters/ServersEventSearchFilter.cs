using System;
using System.Collections.Generic;
using VideoOS.Common.SearchAgents;
using VideoOS.Common.SearchAgents.SearchFilters;
using VideoOS.Platform.Data;


namespace VideoOS.SearchAgents.Event.SearchFilters
{
    //implement your filter - complete public interface SearchFilter API
    internal class ServersEventSearchFilter : ServersSearchFilter
    {
        /// <summary>
        /// Shared by both constructors so the server filter keeps one identity whether or not
        /// servers are given.
        /// </summary>
        private static readonly Guid _id = new Guid("{871B5C55-3F2A-480C-8BD6-D339DE9005C8}");

        //constructor should create SearchFilter with some random Guid and all required filter properties (like minConfidence, maxConfidence)
        public ServersEventSearchFilter()
        {
            Id = _id;
        }

        //this constructor should create SearchFilter with additional available servers
        public ServersEventSearchFilter(IReadOnlyDictionary<Guid, ManagementServerSettings> managementServersItems)
            : base(managementServersItems)
        {
            Id = _id;
        }

        /// <summary>
        /// Server names are the text shown and matched for each selectable server.
        /// </summary>
        protected override string GetSearchItemStringValue(ManagementServerSettings searchItem)
        {
            return searchItem.ServerName;
        }
    }
}
