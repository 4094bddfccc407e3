/*
 * Query model whose maxSize parameter defaults to 100 when the request leaves it out.
 */
using NJsonSchema;
using NJsonSchema.Annotations;
using Microsoft.AspNetCore.Mvc;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmSession
{
    public class GetAlarmSessionQuery
    {
        [FromQuery(Name = "maxSize")]
        [JsonSchema(JsonObjectType.Integer, Format = "maxSize")]
        public int MaxSize { get; set; } = 100;
    }
}
