using VideoOS.EventServer.Common.RestApi.Helpers;

namespace VideoOS.EventServer.Common.RestApi.Dto
{
    using Microsoft.AspNetCore.Mvc;
    using NJsonSchema;
    using NJsonSchema.Annotations;

    /// <summary>
    /// Represents a http Get request built from:
    /// <list type="bullet">
    /// <item>a custom Include type with its properties as query parameters
    /// </item>
    /// </list>
    /// </summary>
    /// <typeparam name="TIncludeQueryParameter">Include resource specific query parameters.</typeparam>
    public class GetQueryWithInclude<TIncludeQueryParameter> where TIncludeQueryParameter : IncludeQueryParameter, new()
    {
        private TIncludeQueryParameter _include = new TIncludeQueryParameter();

        /// <summary>
        /// Get or set the include.
        /// </summary>
        [FromQuery(Name = "include")]
        [JsonSchema(JsonObjectType.String, Format = "include")]
        public TIncludeQueryParameter Include
        {
            // Never null: the field starts with a new instance and the setter ignores null.
            get => _include;
            set
            {
                // A null from binding keeps the existing default instance, so callers can read
                // Include without a null check.
                if (value != null)
                {
                    _include = value;
                }
            }
        }
    }
}
