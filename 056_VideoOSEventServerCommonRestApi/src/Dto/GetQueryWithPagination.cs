using VideoOS.EventServer.Common.RestApi.Helpers;

namespace VideoOS.EventServer.Common.RestApi.Dto
{
    using Microsoft.AspNetCore.Mvc;

    /// <summary>
    /// Represents a http Get request built from:
    /// <list type="bullet">
    /// <item>model
    /// <see cref="GetQueryWithPagination"/>
    /// </item>
    /// </list>
    /// </summary>
    public class GetQueryWithPagination
    {
        /// <summary>
        /// These constants are shared with the FromQuery names, so the parameter names stay in one
        /// place.
        /// </summary>
        internal const string PageKey = "page";

        /// <summary>
        /// Size defaults to 100 when the query omits it, and Page defaults to 0.
        /// </summary>
        internal const string SizeKey = "size";

        /// <summary>
        /// Get or set page.
        /// </summary>
        [FromQuery(Name = PageKey)]
        [GreaterThan(Value = 0)]
        public int Page { get; set; } = default;

        /// <summary>
        /// Get or set size.
        /// </summary>
        [FromQuery(Name = SizeKey)]
        [GreaterThan(Value = 1)]
        [SmallerThan(Value = 2000)]
        public int Size { get; set; } = 100;
    }
}
