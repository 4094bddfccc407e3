namespace VideoOS.EventServer.Common.RestApi.Dto
{
    using Newtonsoft.Json;

    /// <summary>
    /// Generic links for pagination.
    /// </summary>
    public class PaginationLinks
    {
        /// <summary>
        /// Gets or sets the previous link.
        /// </summary>
        [JsonProperty("prev", Required = Required.AllowNull, NullValueHandling = NullValueHandling.Include)]
        public string PrevPage { get; set; }

        /// <summary>
        /// Gets or sets the next link.
        /// </summary>
        [JsonProperty("next", Required = Required.AllowNull, NullValueHandling = NullValueHandling.Include)]
        public string NextPage { get; set; }
    }
}
