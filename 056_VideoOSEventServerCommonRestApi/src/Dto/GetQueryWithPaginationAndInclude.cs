using VideoOS.EventServer.Common.RestApi.Helpers;

namespace VideoOS.EventServer.Common.RestApi.Dto
{
    using Microsoft.AspNetCore.Mvc;
    using NJsonSchema;
    using NJsonSchema.Annotations;

    /// <summary>
    /// Represents a http Get request built from:
    /// <list type="bullet">
    /// <item>model
    /// <see cref="GetQueryWithPagination"/>
    /// </item>
    /// <item>a custom Include type with its properties as query parameters
    /// </item>
    /// </list>
    /// </summary>
    /// <typeparam name="TIncludeQueryParameter">Include resource specific query parameters.</typeparam>
    public class GetQueryWithPaginationAndInclude<TIncludeQueryParameter> : GetQueryWithPagination
        where TIncludeQueryParameter : IncludeQueryParameter, new()
    {
        /// <summary>
        /// Same pattern as GetQueryWithInclude, adding the paging parameters. The include object is
        /// created up front through the new() constraint.
        /// </summary>
        private TIncludeQueryParameter _include = new TIncludeQueryParameter();

        /// <summary>
        /// Get or set the include.
        /// </summary>
        [FromQuery(Name = "include")]
        [JsonSchema(JsonObjectType.String, Format = "include")]
        public TIncludeQueryParameter Include
        {
            get => _include;
            set
            {
                // Null is ignored so that Include always refers to a usable instance, whatever the
                // binder supplies.
                if (value != null)
                {
                    _include = value;
                }
            }
        }
    }
}
