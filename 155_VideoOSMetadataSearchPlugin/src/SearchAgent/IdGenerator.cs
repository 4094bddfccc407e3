/*
 * Builds result Guids from the agent's Guid plus the device id, the object id and both times, all
 * passed to GuidUtil.Create.
 */
using System;
using VideoOS.Platform.Util;

namespace VideoOS.MetadataSearch.Plugin.SearchAgent
{
    internal class IdGenerator : IIdGenerator
    {
        /// <summary>
        /// FFF omits trailing zero fractions. At second 30, 500 ms gives "305" and 0 ms gives "30".
        /// </summary>
        private const string Format = "yyyyMMddHHmmssFFF";

        private readonly Guid _searchAgentId;

        public IdGenerator(Guid searchAgentId)
        {
            // An empty Guid is rejected in the same way as null.
            if (searchAgentId == default)
            {
                throw new ArgumentNullException(nameof(searchAgentId));
            }

            _searchAgentId = searchAgentId;
        }

        public Guid CreateGuid(string deviceId, string objectId, DateTime startTime, DateTime endTime)
        {
            return GuidUtil.Create(_searchAgentId, new string[] { deviceId, objectId, startTime.ToString(Format), endTime.ToString(Format) });
        }
    }
}
