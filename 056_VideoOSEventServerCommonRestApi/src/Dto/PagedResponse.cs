namespace VideoOS.EventServer.Common.RestApi.Dto
{
    using Newtonsoft.Json;

    /// <summary>
    /// Typed representation of Dto class that provides pagination as JSON links.
    /// </summary>
    public abstract class PagedResponse
    {
        /// <summary>
        /// Instantiate a new PagedResponse.
        /// </summary>
        protected PagedResponse()
            : base()
        {
        }

        /// <summary>
        /// Gets or sets pagination links.
        /// </summary>
        [JsonProperty(PropertyName = "_links", Required = Required.Always)]
        public virtual PaginationLinks PaginationLinks { get; set; } = new PaginationLinks();
    }
}
