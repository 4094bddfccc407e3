namespace VideoOS.EventServer.Common.RestApi.Dto
{
    using Microsoft.AspNetCore.Mvc;

    /// <summary>
    /// Represents a http Get request built from:
    /// <list type="bullet">
    /// <item>model
    /// <see cref="GetQueryWithPagination"/>
    /// </item>
    /// <item>disabled as bool
    /// </item>
    /// </list>
    /// </summary>
    public class GetQueryWithPaginationAndDisabled : GetQueryWithPagination
    {
        /// <summary>
        /// When the query omits it, Disabled is true, not null. Null only appears if binding
        /// supplies it.
        /// </summary>
        internal const string DisabledKey = "disabled";

        /// <summary>
        /// Get or set disabled.
        /// </summary>
        [FromQuery(Name = DisabledKey)]
        public bool? Disabled { get; set; } = true;
    }
}
