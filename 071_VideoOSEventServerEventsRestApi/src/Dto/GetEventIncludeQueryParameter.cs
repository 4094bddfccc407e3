/*
 * Parses the "include" query value for single-event and event-list requests and exposes typed
 * flags for the optional parts.
 */
using System.ComponentModel;

using VideoOS.EventServer.Common.RestApi.Helpers;

namespace VideoOS.EventServer.Events.RestApi.Dto
{
    /// <summary>
    /// Lets model binding build this type from the raw query string through the generic converter.
    /// </summary>
    [TypeConverter(typeof(StringToIncludeQueryParameterConverter<GetEventIncludeQueryParameter>))]
    public class GetEventIncludeQueryParameter : IncludeQueryParameter
    {
        /// <summary>
        /// Parameterless constructor, passing null through to the string constructor.
        /// </summary>
        public GetEventIncludeQueryParameter() : this(null)
        {
        }

        public GetEventIncludeQueryParameter(string include) : base(include)
        {
        }

        /// <summary>
        /// True when the include list contains "data".
        /// </summary>
        public bool Data => Contains(EventDto.DataField);

        /// <summary>
        /// True when the include list contains "eventCount".
        /// </summary>
        public bool EventCount => Contains(EventDto.EventCount);
    }
}
