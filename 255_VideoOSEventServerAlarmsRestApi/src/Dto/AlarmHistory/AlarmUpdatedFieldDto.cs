/*
 * An immutable pair for one change in a history entry. Key serializes as "field", and Value, typed
 * object, serializes as whatever was stored, such as an int level or a string.
 */
using Newtonsoft.Json;
using VideoOS.EventServer.Common.RestApi.Helpers;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmHistory
{
    [ModelName("AlarmUpdatedField")]
    public class AlarmUpdatedFieldDto
    {
        [JsonProperty("field", Required = Required.Always)]
        public string Key { get; }
        
        [JsonProperty("value", Required = Required.Always)]
        public object Value { get; }

        public AlarmUpdatedFieldDto(string key, object value)
        {
            Key = key;
            Value = value;
        }
    }
}
