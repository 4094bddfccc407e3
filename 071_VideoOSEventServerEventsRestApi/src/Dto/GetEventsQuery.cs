/*
 * Query parameters for listing events, adding sort and filter options to the inherited pagination
 * and include settings. Each filter property binds one query key, and its attributes both limit
 * which comparison operators that key accepts and describe it in the generated schema. Sorting is
 * limited to three fields and at most three sort keys.
 */
using Microsoft.AspNetCore.Mvc;

using NJsonSchema;
using NJsonSchema.Annotations;

using VideoOS.EventServer.Common.Domain.Communication;
using VideoOS.EventServer.Common.RestApi.Dto;
using VideoOS.EventServer.Common.RestApi.Helpers;

namespace VideoOS.EventServer.Events.RestApi.Dto
{
    /// <summary>
    /// Pagination and the include list come from the generic base; this class adds only ordering
    /// and filters.
    /// </summary>
    public class GetEventsQuery : GetQueryWithPaginationAndInclude<GetEventIncludeQueryParameter>
    {
        /// <summary>
        /// Only "time", "tag" and "source.name" may be sorted on, and at most three sort entries
        /// are accepted; for example orderBy on time and then tag passes, while a fourth entry or a
        /// "message" entry is rejected by these attributes.
        /// </summary>
        [FromQuery(Name = "orderBy")]
        [AllowedOrderByFields(AllowedFields = new[] {
            "time",
            "tag",
            "source.name" })]
        [AllowedOrderByCount(MaxOrdersCount = 3)]
        [JsonSchema(JsonObjectType.String, Format = "orderBy")]
        public OrdersBy OrderBy { get; set; }

        /// <summary>
        /// Time takes only less-than and greater-than, so a range is expressed as two conditions;
        /// the extra validator checks the date values themselves.
        /// </summary>
        [FromQuery(Name = "time")]
        [AllowedFilterByOperators(AllowedOperators = new[] {
            Operator.IsLess,
            Operator.IsGreater })]
        [FiltersByDateTimeValidator]
        [JsonSchema(JsonObjectType.String, Format = "filter")]
        public FiltersByDateTime Time { get; set; }

        /// <summary>
        /// Source names allow the full set of text operators: equality, prefix, containment, list
        /// membership and their negations.
        /// </summary>
        [FromQuery(Name = "source.name")]
        [AllowedFilterByOperators(AllowedOperators = new[] {
            Operator.IsEqual,
            Operator.IsNotEqual,
            Operator.StartsWith,
            Operator.IsContaining,
            Operator.IsIn,
            Operator.IsNotContaining })]
        [JsonSchema(JsonObjectType.String, Format = "filter")]
        public FiltersByString SourceName { get; set; }

        /// <summary>
        /// Same operator set as source.name, applied to the event message text.
        /// </summary>
        [FromQuery(Name = "message")]
        [AllowedFilterByOperators(AllowedOperators = new[] {
            Operator.IsEqual,
            Operator.IsNotEqual,
            Operator.StartsWith,
            Operator.IsContaining,
            Operator.IsIn,
            Operator.IsNotContaining })]
        [JsonSchema(JsonObjectType.String, Format = "filter")]
        public FiltersByString Message { get; set; }

        /// <summary>
        /// Limited to equality, inequality and list membership, with a dedicated validator for the
        /// id values.
        /// </summary>
        [FromQuery(Name = "source.id")]
        [AllowedFilterByOperators(AllowedOperators = new[] {
            Operator.IsEqual,
            Operator.IsNotEqual,
            Operator.IsIn })]
        [JsonSchema(JsonObjectType.String, Format = "filter")]
        [FiltersBySourceIdValidator]
        public FiltersByString SourceId { get; set; }

        /// <summary>
        /// Event type filter; only exact match, non-match or membership in a list.
        /// </summary>
        [FromQuery(Name = "type")]
        [AllowedFilterByOperators(AllowedOperators = new[] {
            Operator.IsEqual,
            Operator.IsNotEqual,
            Operator.IsIn })]
        [JsonSchema(JsonObjectType.String, Format = "filter")]
        public FiltersByString Type { get; set; }

        /// <summary>
        /// Type name filter, with the same three exact-match operators as type.
        /// </summary>
        [FromQuery(Name = "type.name")]
        [AllowedFilterByOperators(AllowedOperators = new[] {
            Operator.IsEqual,
            Operator.IsNotEqual,
            Operator.IsIn })]
        [JsonSchema(JsonObjectType.String, Format = "filter")]
        public FiltersByString TypeName { get; set; }

        /// <summary>
        /// Type group filter, with the same three exact-match operators.
        /// </summary>
        [FromQuery(Name = "typeGroup")]
        [AllowedFilterByOperators(AllowedOperators = new[] {
            Operator.IsEqual,
            Operator.IsNotEqual,
            Operator.IsIn })]
        [JsonSchema(JsonObjectType.String, Format = "filter")]
        public FiltersByString TypeGroup { get; set; }

        /// <summary>
        /// Tag filter, with the full set of text operators.
        /// </summary>
        [FromQuery(Name = "tag")]
        [AllowedFilterByOperators(AllowedOperators = new[] {
            Operator.IsEqual,
            Operator.IsNotEqual,
            Operator.StartsWith,
            Operator.IsContaining,
            Operator.IsIn,
            Operator.IsNotContaining })]
        [JsonSchema(JsonObjectType.String, Format = "filter")]
        public FiltersByString Tag { get; set; }

        /// <summary>
        /// Filters on the data of analytics objects, with the full text operator set.
        /// </summary>
        [FromQuery(Name = "analyticData.object.data")]
        [AllowedFilterByOperators(AllowedOperators = new[] {
            Operator.IsEqual,
            Operator.IsNotEqual,
            Operator.StartsWith,
            Operator.IsContaining,
            Operator.IsIn,
            Operator.IsNotContaining })]
        [JsonSchema(JsonObjectType.String, Format = "filter")]
        public FiltersByString AnalyticsDataObjectData { get; set; }

        /// <summary>
        /// Filters on the value of analytics objects, with the full text operator set.
        /// </summary>
        [FromQuery(Name = "analyticData.object.value")]
        [AllowedFilterByOperators(AllowedOperators = new[] {
            Operator.IsEqual,
            Operator.IsNotEqual,
            Operator.StartsWith,
            Operator.IsContaining,
            Operator.IsIn,
            Operator.IsNotContaining })]
        [JsonSchema(JsonObjectType.String, Format = "filter")]
        public FiltersByString AnalyticsDataObjectValue { get; set; }

        /// <summary>
        /// Rule names allow only contains and not-contains, with no exact or prefix match.
        /// </summary>
        [FromQuery(Name = "analyticData.rule.name")]
        [AllowedFilterByOperators(AllowedOperators = new[] {
            Operator.IsContaining,
            Operator.IsNotContaining })]
        [JsonSchema(JsonObjectType.String, Format = "filter")]
        public FiltersByString AnalyticsDataRuleName { get; set; }

        /// <summary>
        /// Filters on the analytics object vendor; the C# name differs from the query key.
        /// </summary>
        [FromQuery(Name = "analyticData.object.vendor")]
        [AllowedFilterByOperators(AllowedOperators = new[] {
            Operator.IsEqual,
            Operator.IsNotEqual,
            Operator.StartsWith,
            Operator.IsContaining,
            Operator.IsIn,
            Operator.IsNotContaining })]
        [JsonSchema(JsonObjectType.String, Format = "filter")]
        public FiltersByString AnalyticsDataVendorName { get; set; }

        /// <summary>
        /// Uses an integer filter type, unlike the string-based filters above, with only equality,
        /// inequality and list membership.
        /// </summary>
        [FromQuery(Name = "localId")]
        [AllowedFilterByOperators(AllowedOperators = new[] {
            Operator.IsEqual,
            Operator.IsNotEqual,
            Operator.IsIn })]
        [JsonSchema(JsonObjectType.String,
            Format = "filter")]
        public FiltersByInt LocalId { get; set; }
    }
}
