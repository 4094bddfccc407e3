using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace VideoOS.EventServer.Events.RestApi.Client
{
    // The request and response bodies of the events REST API (the wire shapes of 071's Dto
    // classes), with the members that their callers use.

    /// <summary>
    /// An event to post: its type, source and time. "datatype" names the kind of body ("none").
    /// </summary>
    public partial class PostEventBody
    {
        [JsonProperty("type", Required = Required.Always)]
        public Guid Type { get; set; }

        [JsonProperty("source", NullValueHandling = NullValueHandling.Ignore)]
        public string Source { get; set; }

        [JsonProperty("time", NullValueHandling = NullValueHandling.Ignore)]
        public DateTimeOffset? Time { get; set; }

        [JsonProperty("datatype")]
        public string Datatype { get; protected set; } = "none";
    }

    /// <summary>
    /// An event whose "data" may be any JSON object.
    /// </summary>
    public partial class PostFreeFormEventBody : PostEventBody
    {
        public PostFreeFormEventBody()
        {
            Datatype = "free-form";
        }

        [JsonProperty("data", NullValueHandling = NullValueHandling.Ignore)]
        public object Data { get; set; }
    }

    /// <summary>
    /// An analytics event: its "data" holds the objects detected and the references to other events.
    /// </summary>
    public partial class PostAnalyticsEventBody : PostEventBody
    {
        public PostAnalyticsEventBody()
        {
            Datatype = "analytics";
        }

        [JsonProperty("data", NullValueHandling = NullValueHandling.Ignore)]
        public AnalyticsData Data { get; set; }
    }

    public partial class AnalyticsData
    {
        [JsonProperty("objects", NullValueHandling = NullValueHandling.Ignore)]
        public ICollection<AnalyticsObject> Objects { get; set; }

        [JsonProperty("references", NullValueHandling = NullValueHandling.Ignore)]
        public ICollection<string> References { get; set; }
    }

    public partial class AnalyticsObject
    {
        [JsonProperty("id")]
        public Guid Id { get; set; }

        [JsonProperty("name", NullValueHandling = NullValueHandling.Ignore)]
        public string Name { get; set; }

        [JsonProperty("value", NullValueHandling = NullValueHandling.Ignore)]
        public string Value { get; set; }
    }

    /// <summary>
    /// An event as the server stored it.
    /// </summary>
    public partial class Event
    {
        [JsonProperty("id")]
        public Guid Id { get; set; }

        [JsonProperty("type")]
        public Guid? Type { get; set; }

        [JsonProperty("source")]
        public string Source { get; set; }
    }

    public partial class PostEventResponse
    {
        [JsonProperty("data")]
        public Event Data { get; set; }
    }

    /// <summary>
    /// One event of a bulk post: the HTTP status of its own post and the stored event.
    /// </summary>
    public partial class PostBulkEventsResponseItem
    {
        [JsonProperty("data")]
        public Event Data { get; set; }

        [JsonProperty("status")]
        public int Status { get; set; }
    }

    public partial class PostBulkEventsResponse
    {
        [JsonProperty("array")]
        public ICollection<PostBulkEventsResponseItem> Array { get; set; }
    }

    public partial class GetEventResponse { }

    public partial class GetEventsResponse { }

    public partial class PostEventSessionBody { }

    public partial class PostEventSessionResponse { }

    public partial class GetEventsSessionResponse { }

    public partial class DeleteEventSessionResponse { }
}
