using System;
using Newtonsoft.Json;
using VideoOS.EventServer.Common.RestApi.Dto;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmDefinitions
{
    /// <summary>
    /// The links member is initialised so a paged response always serialises a links object, even
    /// when the pager sets none.
    /// </summary>
    public class GetAlarmDefinitionsResponse : PagedResponse
    {

        /// <summary>
        /// The pagination object
        /// </summary>
        [JsonProperty("_links", Required = Required.Default)]
        // ReSharper disable once MemberCanBeProtected.Global
        public override PaginationLinks PaginationLinks { get; set; } = new PaginationLinks();

        /// <summary>
        /// The array of requested alarm definitions
        /// </summary>
        [JsonProperty("array", Required = Required.Always)]
        public AlarmDefinitionDto[] Array { get; set; }
    }
}
