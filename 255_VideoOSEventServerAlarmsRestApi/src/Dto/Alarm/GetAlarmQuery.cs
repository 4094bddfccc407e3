/*
 * Binds the include query option of a get-alarm request. The TypeConverter turns the raw query
 * string into a GetAlarmIncludeQueryParameter, whose flags report which optional parts were asked
 * for.
 */
using System.ComponentModel;
using GetAlarmIncludeDataQueryParameter = VideoOS.EventServer.Common.RestApi.Helpers.StringToIncludeQueryParameterConverter<VideoOS.EventServer.Alarms.RestApi.Dto.GetAlarmIncludeQueryParameter>;
using VideoOS.EventServer.Common.RestApi.Dto;
using VideoOS.EventServer.Common.RestApi.Helpers;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.Alarm
{
    public class GetAlarmQuery : GetQueryWithInclude<GetAlarmIncludeQueryParameter>
    {
        
    }
}

namespace VideoOS.EventServer.Alarms.RestApi.Dto
{
    [TypeConverter(typeof(GetAlarmIncludeDataQueryParameter))]
    public class GetAlarmIncludeQueryParameter : IncludeQueryParameter
    {
        public GetAlarmIncludeQueryParameter()
            : this(null)
        {
        }

        public GetAlarmIncludeQueryParameter(string include)
            : base(include)
        {
        }

        /// <summary>
        /// True when the include list holds "data", the key AlarmDto uses for AnalyticsData.
        /// </summary>
        public bool AnalyticsData => Contains("data");
        public bool RelatedHardware => Contains("relatedHardware");
    }
}
