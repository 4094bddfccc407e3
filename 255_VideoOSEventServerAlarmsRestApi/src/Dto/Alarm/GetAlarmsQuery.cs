/*
 * Query string model for listing alarms that adds a sort order and per-field filters to the
 * pagination and include options of its base class. Each filter property binds one dotted query
 * parameter, and its AllowedFilterByOperators list names the operators that parameter may use.
 * Numeric fields take equality, range and set operators, text fields take equality, pattern and
 * set operators, and the two time fields take only ranges. The orderBy whitelist is built from the
 * constants at the top, so a new sortable field needs both a constant and an entry in that list.
 */
using Microsoft.AspNetCore.Mvc;

using NJsonSchema.Annotations;

using VideoOS.EventServer.Common.Domain.Communication;
using VideoOS.EventServer.Common.RestApi.Dto;
using VideoOS.EventServer.Common.RestApi.Helpers;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.Alarm {
  public class GetAlarmsQuery : GetQueryWithPaginationAndInclude<GetAlarmIncludeQueryParameter> {
    /// <summary>
    /// Sortable field names as clients write them in orderBy; each also appears as a filter
    /// parameter name, but the FromQuery attributes spell those out separately.
    /// </summary>
    internal const string OrderByLocalId = "localId";
    internal const string OrderByTime = "time";
    internal const string OrderByAssignedToDisplayName = "assignedTo.displayName";
    internal const string OrderByMessage = "message";
    internal const string OrderByLastUpdatedTime = "lastUpdatedTime";
    internal const string OrderByPriorityLevel = "priority.level";
    internal const string OrderByStateLevel = "state.level";
    internal const string OrderByCategoryLevel = "category.level";
    internal const string OrderByPriorityName = "priority.name";
    internal const string OrderByStateName = "state.name";
    internal const string OrderByCategoryName = "category.name";
    internal const string OrderByZoneName = "zone.name";

    /// <summary>
    /// The allowed list repeats all twelve constants above, so a new sortable field must be added
    /// both there and here.
    /// </summary>
    [FromQuery(Name = "orderBy")]
    [AllowedOrderByFields(AllowedFields = new[] { OrderByLocalId, OrderByTime, OrderByAssignedToDisplayName, OrderByMessage, OrderByLastUpdatedTime, OrderByPriorityLevel, OrderByStateLevel, OrderByCategoryLevel, OrderByPriorityName, OrderByStateName, OrderByCategoryName, OrderByZoneName })]
    [JsonSchema(NJsonSchema.JsonObjectType.String, Format = "orderBy")]
    public OrdersBy OrderBy { get; set; }

    /// <summary>
    /// Integer filters such as this one allow Eq, Ne, Between, NBetween and In, but not the Like
    /// forms or the NIn that the string filters allow.
    /// </summary>
    [FromQuery(Name = "localId")]
    [AllowedFilterByOperators(AllowedOperators = new[] { Operator.Eq, Operator.Ne, Operator.Between, Operator.NBetween, Operator.In })]
    [JsonSchema(NJsonSchema.JsonObjectType.String, Format = "filter")]
    public FiltersByInt LocalId { get; set; }

    /// <summary>
    /// String filters allow Eq, Ne, Like, NLike, In and NIn; the same set is repeated for
    /// assignedTo.displayName and for the state, priority, category and source names.
    /// </summary>
    [FromQuery(Name = "message")]
    [AllowedFilterByOperators(AllowedOperators = new[] { Operator.Eq, Operator.Ne, Operator.Like, Operator.NLike, Operator.In, Operator.NIn })]
    [JsonSchema(NJsonSchema.JsonObjectType.String, Format = "filter")]
    public FiltersByString Message { get; set; }

    [FromQuery(Name = "assignedTo.displayName")]
    [AllowedFilterByOperators(AllowedOperators = new[] { Operator.Eq, Operator.Ne, Operator.Like, Operator.NLike, Operator.In, Operator.NIn })]
    [JsonSchema(NJsonSchema.JsonObjectType.String, Format = "filter")]
    public FiltersByString AssignedToDisplayName { get; set; }

    /// <summary>
    /// Time filters take only Between and NBetween, so a single-instant operator such as Eq is not
    /// accepted; values also go through FiltersByDateTimeValidator.
    /// </summary>
    [FromQuery(Name = "time")]
    [AllowedFilterByOperators(AllowedOperators = new[] { Operator.Between, Operator.NBetween })]
    [JsonSchema(NJsonSchema.JsonObjectType.String, Format = "filter")]
    [FiltersByDateTimeValidator]
    public FiltersByDateTime Time { get; set; }

    /// <summary>
    /// Same operator set and validator as time, applied to the last update time.
    /// </summary>
    [FromQuery(Name = "lastUpdatedTime")]
    [AllowedFilterByOperators(AllowedOperators = new[] { Operator.Between, Operator.NBetween })]
    [JsonSchema(NJsonSchema.JsonObjectType.String, Format = "filter")]
    [FiltersByDateTimeValidator]
    public FiltersByDateTime LastUpdatedTime { get; set; }

    /// <summary>
    /// state.level, priority.level and category.level share the integer operator set used by
    /// localId.
    /// </summary>
    [FromQuery(Name = "state.level")]
    [AllowedFilterByOperators(AllowedOperators = new[] { Operator.Eq, Operator.Ne, Operator.Between, Operator.NBetween, Operator.In })]
    [JsonSchema(NJsonSchema.JsonObjectType.String, Format = "filter")]
    public FiltersByInt StateLevel { get; set; }

    [FromQuery(Name = "state.name")]
    [AllowedFilterByOperators(AllowedOperators = new[] { Operator.Eq, Operator.Ne, Operator.Like, Operator.NLike, Operator.In, Operator.NIn })]
    [JsonSchema(NJsonSchema.JsonObjectType.String, Format = "filter")]
    public FiltersByString StateName { get; set; }

    [FromQuery(Name = "priority.level")]
    [AllowedFilterByOperators(AllowedOperators = new[] { Operator.Eq, Operator.Ne, Operator.Between, Operator.NBetween, Operator.In })]
    [JsonSchema(NJsonSchema.JsonObjectType.String, Format = "filter")]
    public FiltersByInt PriorityLevel { get; set; }

    [FromQuery(Name = "priority.name")]
    [AllowedFilterByOperators(AllowedOperators = new[] { Operator.Eq, Operator.Ne, Operator.Like, Operator.NLike, Operator.In, Operator.NIn })]
    [JsonSchema(NJsonSchema.JsonObjectType.String, Format = "filter")]
    public FiltersByString PriorityName { get; set; }

    [FromQuery(Name = "category.level")]
    [AllowedFilterByOperators(AllowedOperators = new[] { Operator.Eq, Operator.Ne, Operator.Between, Operator.NBetween, Operator.In })]
    [JsonSchema(NJsonSchema.JsonObjectType.String, Format = "filter")]
    public FiltersByInt CategoryLevel { get; set; }

    [FromQuery(Name = "category.name")]
    [AllowedFilterByOperators(AllowedOperators = new[] { Operator.Eq, Operator.Ne, Operator.Like, Operator.NLike, Operator.In, Operator.NIn })]
    [JsonSchema(NJsonSchema.JsonObjectType.String, Format = "filter")]
    public FiltersByString CategoryName { get; set; }

    [FromQuery(Name = "source.name")]
    [AllowedFilterByOperators(AllowedOperators = new[] { Operator.Eq, Operator.Ne, Operator.Like, Operator.NLike, Operator.In, Operator.NIn })]
    [JsonSchema(NJsonSchema.JsonObjectType.String, Format = "filter")]
    public FiltersByString SourceName { get; set; }

    /// <summary>
    /// source.id drops the pattern operators and NIn, leaving Eq, Ne and In, and is also checked by
    /// FiltersBySourceIdValidator.
    /// </summary>
    [FromQuery(Name = "source.id")]
    [AllowedFilterByOperators(AllowedOperators = new[] { Operator.Eq, Operator.Ne, Operator.In })]
    [JsonSchema(NJsonSchema.JsonObjectType.String, Format = "filter")]
    [FiltersBySourceIdValidator]
    public FiltersByString SourceId { get; set; }

    /// <summary>
    /// Bound from zone.name although the property name is plural; only In is allowed, so zones are
    /// always given as a set.
    /// </summary>
    [FromQuery(Name = "zone.name")]
    [AllowedFilterByOperators(AllowedOperators = new[] { Operator.In })]
    [JsonSchema(NJsonSchema.JsonObjectType.String, Format = "filter")]
    public FiltersByString ZoneNames { get; set; }
  }
}
