/*
 * Serves bookmarks over REST under api/bookmarks: GET reads one bookmark or lists the available
 * tasks, POST creates a bookmark or runs a task chosen by the task parameter, DELETE removes one,
 * and PATCH changes selected fields. Each action opens a request context from the factory and
 * disposes it at the end. It checks the path id and body, calls
 * ServerCommandServiceBookmarkHandling, and turns the Bookmark results into BookmarkDataModel
 * through BookmarkToDataModel. Device queries supply each bookmark's device type and name, so that
 * devicePath names the right resource collection. Bad input is reported by throwing exceptions,
 * not by returning error results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web.Http;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.ConfigurationApi;
using VideoOS.Management.Server.Properties;
using VideoOS.WebService.Common.ServerCommandService;

namespace VideoOS.Management.Server.RestApi
{
    /// <summary>
    /// The optional pathId carries the bookmark GUID; without it, only the task listing (GET) and
    /// the create and task calls (POST) are accepted.
    /// </summary>
    [Route("api/bookmarks/{pathId?}")]
    public class BookmarkController : ApiController
    {
        /// <summary>
        /// Supplies the per-request context that every action opens in a using block, so it is
        /// disposed before the response is returned.
        /// </summary>
        private readonly IRestApiRequestContextFactory _requestContextFactory;

        /// <summary>
        /// The parameterless constructor uses the default factory; the internal overload lets
        /// another factory be supplied.
        /// </summary>
        public BookmarkController() : this(new RestApiRequestContextFactory())
        {
        }

        internal BookmarkController(IRestApiRequestContextFactory requestContextFactory)
        {
            _requestContextFactory = requestContextFactory;
        }

        /// <summary>
        /// Maps a device's DeviceType text to the resource collection name used in devicePath.Type.
        /// The empty key is the fallback for a device that is not found or has a type missing from
        /// this table. It is static and only read after initialization.
        /// </summary>
        private static Dictionary<string, string> mediaTypesToResoure = new Dictionary<string, string>
        {
            ["Camera"] = "cameras",
            ["Microphone"] = "microphones",
            ["Speaker"] = "speakers",
            [""] = "unknown device id"
        };

        /// <summary>
        /// With no id, this only answers a request for tasks, and any other request is rejected.
        /// With an id, it returns one bookmark under "data".
        /// </summary>
        [HttpGet]
        public IHttpActionResult Get(string pathId = null)
        {
            var objects = new Dictionary<string, object>();
            using (var requestContext = _requestContextFactory.GetRequestContext(Request))
            {
                if (pathId == null)
                {
                    // The three task ids listed here are the same strings that Post switches on,
                    // so adding a task means changing both places.
                    if (requestContext.RestApiRequestParameters.Tasks)
                    {
                        var task = new List<object>();
                        var searchTime = new Dictionary<string, object>
                        {
                            ["id"] = "searchTime",
                            ["displayName"] = ConfigurationApiResources.TaskBookmarkSearchTime
                        };
                        task.Add(searchTime);
                        var searchFromBookmark = new Dictionary<string, object>
                        {
                            ["id"] = "searchFromBookmark",
                            ["displayName"] = ConfigurationApiResources.TaskBookmarkSearchFromBookmark
                        };
                        task.Add(searchFromBookmark);
                        var newReference = new Dictionary<string, object>
                        {
                            ["id"] = "newReference",
                            ["displayName"] = ConfigurationApiResources.TaskBookmarkNewReference
                        };
                        task.Add(newReference);
                        objects.Add("tasks", task);
                        return Ok(objects);
                    }

                    throw new ArgumentException("Unknown request");
                }

                // A malformed id throws before any server call is made.
                if (!Guid.TryParse(pathId, out var bookmarkIdGuid))
                {
                    throw new ArgumentException("Invalid id");
                }

                var bookmark = ServerCommandServiceBookmarkHandling.BookmarkGet(requestContext, bookmarkIdGuid);
                if (bookmark == null)
                {
                    throw new ConfigurationFaultException.PathNotFoundException();
                }

                // This map holds at most one entry, for the bookmark's own device. If the device
                // lookup returns null, the map stays empty and BookmarkToDataModel falls back to
                // the unknown-device resource name and an empty device name.
                var mediaType = new Dictionary<Guid, string>();
                var device = Device.QueryDeviceById(requestContext, bookmark.DeviceId.ToString());
                if (device != null)
                {
                    mediaType[new System.Guid(device.Id)] = device.DeviceType.ToString();
                }

                objects["data"] = BookmarkToDataModel(bookmark, mediaType, device?.Name ?? "");
                return Ok(objects);
            }
        }

        /// <summary>
        /// With the task parameter set, the body is handed to the matching task handler. Without
        /// it, the body describes a new bookmark, and the result is 201 Created with location
        /// bookmarks/{id}.
        /// </summary>
        [HttpPost]
        public IHttpActionResult Post([FromBody] JObject postContent, string pathId = null)
        {
            using (var requestContext = _requestContextFactory.GetRequestContext(Request))
            {
                // Posting to a specific bookmark id is refused; creation always goes to the
                // collection.
                if (pathId != null)
                {
                    throw new ArgumentException("No support for using URL with an id");
                }

                Dictionary<string, object> response;

                if (requestContext.RestApiRequestParameters.Task != null)
                {
                    switch (requestContext.RestApiRequestParameters.Task)
                    {
                        case "searchTime":
                            response = PostSearchTime(requestContext, postContent);
                            return Ok(response);

                        case "searchFromBookmark":
                            response = PostSearchFromBookmark(requestContext, postContent);
                            return Ok(response);

                        case "newReference":
                            // newReference answers Created with an empty location, because no
                            // resource is created at a new address.
                            return Created("", PostCreateNewReference(requestContext, postContent));

                        default:
                            throw new ArgumentException("Unknown task");
                    }
                }

                response = PostCreateBookmark(requestContext, postContent, out var resultBookmark);
                return Created($"bookmarks/{resultBookmark.Id}", response);
            }
        }

        /// <summary>
        /// A missing id throws ArgumentNullException and a malformed id throws ArgumentException.
        /// Otherwise the delete is passed to the server, and a successful call returns 200 with no
        /// body.
        /// </summary>
        [HttpDelete]
        public IHttpActionResult Delete(string pathId = null)
        {
            using (var requestContext = _requestContextFactory.GetRequestContext(Request))
            {
                if (pathId == null)
                {
                    throw new ArgumentNullException(nameof(pathId));
                }

                if (!Guid.TryParse(pathId, out var bookmarkIdGuid))
                {
                    throw new ArgumentException("Invalid id");
                }

                ServerCommandServiceBookmarkHandling.BookmarkDelete(requestContext, bookmarkIdGuid);
                return Ok();
            }
        }

        /// <summary>
        /// Applies a partial update by reading the stored bookmark, overwriting only the fields
        /// present in the body, and writing every field back.
        /// </summary>
        [HttpPatch]
        public IHttpActionResult Patch([FromBody] PatchBookmarkDataModel postContent, string pathId = null)
        {
            using (var requestContext = _requestContextFactory.GetRequestContext(Request))
            {
                // A null body is checked before the id, so a request with both problems reports
                // the body error.
                if (postContent == null)
                {
                    throw new ArgumentException("Incorrect formatted JSON");
                }

                if (pathId == null)
                {
                    throw new ArgumentException("Bookmark id missing");
                }

                // Unlike Get and Delete, this uses the Guid constructor, so a malformed id raises
                // FormatException rather than the "Invalid id" ArgumentException.
                var bookmarkIdGuid = new Guid(pathId);
                var bookmarkResult = ServerCommandServiceBookmarkHandling.BookmarkGet(requestContext, bookmarkIdGuid);
                if (bookmarkResult == null)
                {
                    throw new ConfigurationFaultException.PathNotFoundException("Bookmark not found");
                }

                // Null means "not supplied". An empty string is not null, so sending "" for
                // header, description or reference clears that field instead of leaving it
                // unchanged.
                if (postContent.timeBegin.HasValue)
                {
                    bookmarkResult.TimeBegin = postContent.timeBegin.Value;
                }

                if (postContent.timeEnd.HasValue)
                {
                    bookmarkResult.TimeEnd = postContent.timeEnd.Value;
                }

                if (postContent.timeTriggered.HasValue)
                {
                    bookmarkResult.TimeTrigged = postContent.timeTriggered.Value;
                }

                if (postContent.header != null)
                {
                    bookmarkResult.Header = postContent.header;
                }

                if (postContent.description != null)
                {
                    bookmarkResult.Description = postContent.description;
                }

                if (postContent.reference != null)
                {
                    bookmarkResult.Reference = postContent.reference;
                }

                // BookmarkUpdate takes the full set of values, which is why the unchanged fields
                // read from the stored bookmark are sent back along with the patched ones.
                ServerCommandServiceBookmarkHandling.BookmarkUpdate(requestContext,
                    bookmarkIdGuid,
                    bookmarkResult.TimeBegin,
                    bookmarkResult.TimeTrigged,
                    bookmarkResult.TimeEnd,
                    bookmarkResult.Reference,
                    bookmarkResult.Header,
                    bookmarkResult.Description);
                return Ok();
            }
        }

        /// <summary>
        /// Builds a bookmark from the body and returns it under "result". The created Bookmark is
        /// also handed back through the out parameter so the caller can build the location header
        /// from its Id.
        /// </summary>
        private static Dictionary<string, object> PostCreateBookmark(IRestApiRequestContext requestContext, JObject postContent, out Bookmark resultBookmark)
        {
            var deviceIdGuid = JObjectUtil.VerifyDeviceId(postContent);
            // Only deviceId is required. timeTriggered defaults to the current UTC time, and begin
            // and end default to timeTriggered, so a body holding only a deviceId gives a
            // zero-length bookmark at the moment of the request.
            var timeTriggered = JObjectUtil.GetTimeValue(postContent, "timeTriggered", DateTime.UtcNow);
            var timeBegin = JObjectUtil.GetTimeValue(postContent, "timeBegin", timeTriggered);
            var timeEnd = JObjectUtil.GetTimeValue(postContent, "timeEnd", timeTriggered);

            string reference = null;
            if (postContent.TryGetValue("reference", out var jToken))
            {
                reference = jToken.ToString();
            }

            var header = JObjectUtil.GetStringValue(postContent, "header", true);
            var description = JObjectUtil.GetStringValue(postContent, "description", true);
            // A missing or whitespace-only reference is replaced by a server-generated one for the
            // same device; the true argument is the same live flag that the newReference task
            // reads from the body.
            if (string.IsNullOrWhiteSpace(reference))
            {
                reference = ServerCommandServiceBookmarkHandling.BookmarkGetNewReference(requestContext, deviceIdGuid, true).Reference;
            }

            var bookmarkResult = ServerCommandServiceBookmarkHandling.BookmarkCreate(requestContext,
                deviceIdGuid,
                timeBegin,
                timeTriggered,
                timeEnd,
                reference,
                header,
                description);
            // The device is looked up by the DeviceId of the created bookmark, not the request
            // value, so the response shows what the server stored.
            var device = Device.QueryDeviceById(requestContext, bookmarkResult.DeviceId.ToString());

            var objects = new Dictionary<string, object>();
            var mediaType = new Dictionary<Guid, string>();
            if (device != null)
            {
                mediaType[new System.Guid(device.Id)] = device.DeviceType.ToString();
            }

            objects["result"] = BookmarkToDataModel(bookmarkResult, mediaType, device?.Name ?? "");
            resultBookmark = bookmarkResult;
            return objects;
        }

        /// <summary>
        /// Searches bookmarks from an absolute start time over a span given either as endTime or as
        /// timeLimit, then maps each hit with its device type and name.
        /// </summary>
        private static Dictionary<string, object> PostSearchTime(IRestApiRequestContext requestContext, JObject postContent)
        {
            var time = JObjectUtil.GetTimeValue(postContent, "time", null);
            // The start is made UTC before the span is measured, so a local time such as 10:00 at
            // UTC+2 is treated as 08:00Z.
            if (time.Kind != DateTimeKind.Utc)
            {
                time = time.ToUniversalTime();
            }

            // DateTime.MinValue serves as the "endTime absent" marker, and the span then comes
            // from the timeLimit value instead.
            var endTime = JObjectUtil.GetTimeValue(postContent, "endTime", DateTime.MinValue);
            TimeDuration timeLimit;
            if (endTime != DateTime.MinValue)
            {
                // One tick is 100 ns, so Ticks / 10 gives microseconds. For example, a span of 1 s
                // is 10,000,000 ticks, which is 1,000,000 µs. The end time is converted to UTC
                // in the same way as the start, so both ends of the span share one Kind.
                if (endTime.Kind != DateTimeKind.Utc)
                {
                    endTime = endTime.ToUniversalTime();
                }

                timeLimit = new TimeDuration { MicroSeconds = (endTime - time).Ticks / 10 };
            }
            else
            {
                timeLimit = new TimeDuration { MicroSeconds = JObjectUtil.GetTimeSpanValue(postContent, "timeLimit").Ticks / 10 };
            }

            // A countLimit of zero is rejected up front instead of running a search that could
            // return nothing.
            var countLimit = JObjectUtil.GetNumberValue(postContent, "countLimit");
            if (countLimit == 0)
            {
                throw new ArgumentException("countLimit is 0");
            }

            var users = JObjectUtil.GetStringListValue(postContent, "users", true);
            JObjectUtil.FetchDeviceIdAndTypes(postContent, out var deviceIds, out var mediaTypes, out var deviceIdsDeviceTypeDict);

            // The search must be narrowed by at least one device id or one media type; an empty
            // pair of filters is refused.
            if (deviceIds.Length == 0 && mediaTypes.Length == 0)
            {
                throw new ArgumentException("Either resourceTypes or devicePaths must be provided");
            }

            var searchText = JObjectUtil.GetStringValue(postContent, "searchText", true);
            // The four search flags default to false and the text filters are optional, so a body
            // without them searches only by time, devices and users.
            var searchHeader = JObjectUtil.GetBoolValue(postContent, "searchHeader", false);
            var searchReference = JObjectUtil.GetBoolValue(postContent, "searchReference", false);
            var searchUser = JObjectUtil.GetBoolValue(postContent, "searchUser", false);
            var searchDescription = JObjectUtil.GetBoolValue(postContent, "searchDescription", false);
            var headerContains = JObjectUtil.GetStringValue(postContent, "headerContains", true);
            var descriptionContains = JObjectUtil.GetStringValue(postContent, "descriptionContains", true);

            // Passing null as the last argument makes this a time-based search, unlike
            // PostSearchFromBookmark, which passes the bookmark id and a minimum start time.
            var searchResult = ServerCommandServiceBookmarkHandling.BookmarkSearch(requestContext,
                time,
                timeLimit,
                countLimit,
                mediaTypes,
                deviceIds,
                users,
                searchText,
                searchHeader,
                searchDescription,
                searchReference,
                searchUser,
                headerContains,
                descriptionContains,
                null);

            var objects = new Dictionary<string, object>();
            var mediaTypeDictionary = new Dictionary<Guid, string>();
            var deviceNameDictionary = new Dictionary<Guid, string>();
            // Distinct device ids from all hits are collected, with an empty type as a
            // placeholder, so one batch query resolves every device. For example, five hits on two
            // cameras give one query for two ids.
            if (searchResult.Any())
            {
                foreach (var bookmark in searchResult)
                {
                    if (!mediaTypeDictionary.ContainsKey(bookmark.DeviceId))
                    {
                        mediaTypeDictionary.Add(bookmark.DeviceId, "");
                    }
                }

                // Devices the query does not return keep their empty type and get no name entry,
                // so their bookmarks fall back to the unknown-device resource name.
                var devices = Device.QueryDevicesByIds(requestContext, mediaTypeDictionary.Keys.Select(k => k.ToString()).ToArray());
                foreach (var device in devices)
                {
                    mediaTypeDictionary[new System.Guid(device.Id)] = device.DeviceType.ToString();
                    deviceNameDictionary[new System.Guid(device.Id)] = device.Name;
                }
            }

            var dataModelList = new List<object>();
            foreach (var bookmark in searchResult)
            {
                var deviceName = "";
                // When the device is missing from the name map, TryGetValue sets deviceName to
                // null, replacing its empty initial value.
                deviceNameDictionary.TryGetValue(bookmark.DeviceId, out deviceName);
                dataModelList.Add(BookmarkToDataModel(bookmark, mediaTypeDictionary, deviceName));
            }

            objects["array"] = dataModelList.ToArray();
            return objects;
        }

        /// <summary>
        /// Searches onward from an existing bookmark, given by fromBookmarkId. The span is measured
        /// either from that bookmark's trigger time to endTime, or taken from timeLimit.
        /// </summary>
        private static Dictionary<string, object> PostSearchFromBookmark(IRestApiRequestContext requestContext, JObject postContent)
        {
            var fromBookmarkIdGuid = new Guid();
            var fromBookmarkId = JObjectUtil.GetStringValue(postContent, "fromBookmarkId", true);
            // Both an absent id and a malformed id give the same "fromBookmarkId is required"
            // error.
            if (string.IsNullOrEmpty(fromBookmarkId) || !Guid.TryParse(fromBookmarkId, out fromBookmarkIdGuid))
            {
                throw new ArgumentException("fromBookmarkId is required");
            }

            var endTime = JObjectUtil.GetTimeValue(postContent, "endTime", DateTime.MinValue);
            TimeDuration timeLimit;
            if (endTime != DateTime.MinValue)
            {
                // The referenced bookmark is only fetched when endTime is given, because its
                // trigger time is needed as the start of the span.
                var fromBookmark = ServerCommandServiceBookmarkHandling.BookmarkGet(requestContext, fromBookmarkIdGuid);
                if (fromBookmark == null)
                {
                    throw new ArgumentException($"{fromBookmarkId} is not a valid bookmark id");
                }

                if (endTime.Kind != DateTimeKind.Utc)
                {
                    endTime = endTime.ToUniversalTime();
                }

                // The cast truncates whole milliseconds before scaling. For example, a span of
                // 2.5007 s gives 2500 ms and then 2,500,000 µs, so the sub-millisecond part is
                // dropped.
                timeLimit = new TimeDuration { MicroSeconds = (long)(endTime - fromBookmark.TimeTrigged).TotalMilliseconds * 1000L };
            }
            else
            {
                timeLimit = new TimeDuration { MicroSeconds = JObjectUtil.GetTimeSpanValue(postContent, "timeLimit").Ticks / 10 };
            }

            var countLimit = JObjectUtil.GetNumberValue(postContent, "countLimit");
            if (countLimit == 0)
            {
                throw new ArgumentException("countLimit is 0");
            }

            var users = JObjectUtil.GetStringListValue(postContent, "users", true);
            JObjectUtil.FetchDeviceIdAndTypes(postContent, out var deviceIds, out var mediaTypes, out var deviceIdsDeviceTypeDict);

            if (deviceIds.Length == 0 && mediaTypes.Length == 0)
            {
                throw new ArgumentException("Either resourceTypes or devicePaths must be provided");
            }

            var searchText = JObjectUtil.GetStringValue(postContent, "searchText", true);
            var searchHeader = JObjectUtil.GetBoolValue(postContent, "searchHeader", false);
            var searchReference = JObjectUtil.GetBoolValue(postContent, "searchReference", false);
            var searchUser = JObjectUtil.GetBoolValue(postContent, "searchUser", false);
            var searchDescription = JObjectUtil.GetBoolValue(postContent, "searchDescription", false);
            var headerContains = JObjectUtil.GetStringValue(postContent, "headerContains", true);
            var descriptionContains = JObjectUtil.GetStringValue(postContent, "descriptionContains", true);

            // DateTime.MinValue is passed as the start time, and fromBookmarkId is passed as the
            // last argument; the search's starting point is given by that bookmark id rather than
            // by a time.
            var searchResult = ServerCommandServiceBookmarkHandling.BookmarkSearch(requestContext,
                DateTime.MinValue,
                timeLimit,
                countLimit,
                mediaTypes,
                deviceIds,
                users,
                searchText,
                searchHeader,
                searchDescription,
                searchReference,
                searchUser,
                headerContains,
                descriptionContains,
                fromBookmarkId);

            // The device type and name lookup below is the same as in PostSearchTime, so a change
            // to one should be made to both.
            var objects = new Dictionary<string, object>();
            var mediaTypeDictionary = new Dictionary<Guid, string>();
            var deviceNameDictionary = new Dictionary<Guid, string>();
            if (searchResult.Any())
            {
                foreach (var bookmark in searchResult)
                {
                    if (!mediaTypeDictionary.ContainsKey(bookmark.DeviceId))
                    {
                        mediaTypeDictionary.Add(bookmark.DeviceId, "");
                    }
                }

                var devices = Device.QueryDevicesByIds(requestContext, mediaTypeDictionary.Keys.Select(k => k.ToString()).ToArray());
                foreach (var device in devices)
                {
                    mediaTypeDictionary[new System.Guid(device.Id)] = device.DeviceType.ToString();
                    deviceNameDictionary[new System.Guid(device.Id)] = device.Name;
                }
            }

            var dataModelList = new List<object>();
            foreach (var bookmark in searchResult)
            {
                var deviceName = "";
                deviceNameDictionary.TryGetValue(bookmark.DeviceId, out deviceName);
                dataModelList.Add(BookmarkToDataModel(bookmark, mediaTypeDictionary, deviceName));
            }

            objects["array"] = dataModelList.ToArray();
            return objects;
        }

        /// <summary>
        /// Asks the server for a fresh reference for the device in the body. The optional live flag
        /// defaults to false, while PostCreateBookmark always passes true.
        /// </summary>
        private static Dictionary<string, object> PostCreateNewReference(IRestApiRequestContext requestContext, JObject postContent)
        {
            var liveModel = JObjectUtil.GetBoolValue(postContent, "live", false);
            var reference = ServerCommandServiceBookmarkHandling.BookmarkGetNewReference(requestContext, JObjectUtil.VerifyDeviceId(postContent), liveModel);
            return new Dictionary<string, object> { ["result"] = ReferenceToJson(reference) };
        }

        /// <summary>
        /// Exposes the reference together with its time, which is converted to a string by
        /// PropertyTypesHelper.GetValue.
        /// </summary>
        private static NewBookmarkReferenceDataModel ReferenceToJson(BookmarkReference reference)
        {
            return new NewBookmarkReferenceDataModel { time = PropertyTypesHelper.GetValue(reference.Time), reference = reference.Reference };
        }

        /// <summary>
        /// Builds the response model. relations.self points at the bookmark itself and devicePath
        /// points at its device, typed by looking up the device's media type in
        /// mediaTypesToResoure.
        /// </summary>
        static BookmarkDataModel BookmarkToDataModel(Bookmark bookmark, Dictionary<Guid, string> mediaTypes, string deviceName)
        {
            var self = new PathDataModel { Type = "bookmarks", Id = bookmark.Id.ToString() };
            var relationsDataModel = new RelationsDataModel { self = self };
            mediaTypes.TryGetValue(bookmark.DeviceId, out var mediaType);
            // An absent media type becomes "" through ??, and both that and an unmapped type such
            // as a type name missing from the table resolve to the empty-key entry. For example,
            // "Camera" gives "cameras", while anything unrecognised gives "unknown device id".
            if (!mediaTypesToResoure.TryGetValue(mediaType ?? "", out var resourceType))
            {
                resourceType = mediaTypesToResoure[""];
            }

            var devicePath = new PathDataModel { Type = resourceType, Id = bookmark.DeviceId.ToString() };

            return new BookmarkDataModel
            {
                devicePath = devicePath,
                user = bookmark.User,
                reference = bookmark.Reference,
                timeBegin = bookmark.TimeBegin,
                timeTriggered = bookmark.TimeTrigged,
                timeEnd = bookmark.TimeEnd,
                header = bookmark.Header,
                description = bookmark.Description,
                relations = relationsDataModel,
                deviceName = deviceName
            };
        }
    }

    /// <summary>
    /// The lowercase property names are the JSON field names in responses, since no JsonProperty
    /// attributes rename them.
    /// </summary>
    public class BookmarkDataModel
    {
        public string description { get; set; }
        public DateTime? timeBegin { get; set; }
        public DateTime? timeEnd { get; set; }
        public DateTime? timeTriggered { get; set; }
        public string header { get; set; }
        public string reference { get; set; }
        public string user { get; set; }
        public PathDataModel devicePath { get; set; }
        public string deviceName { get; set; }
        public RelationsDataModel relations { get; set; }
    }

    /// <summary>
    /// PATCH body: every member is nullable, and a null member leaves that bookmark field unchanged
    /// in Patch.
    /// </summary>
    public class PatchBookmarkDataModel
    {
        public string description { get; set; }
        public DateTime? timeBegin { get; set; }
        public DateTime? timeEnd { get; set; }
        public DateTime? timeTriggered { get; set; }
        public string header { get; set; }
        public string reference { get; set; }
    }

    /// <summary>
    /// A typed resource reference, serialized as lowercase "type" and "id". The constructor starts
    /// both at empty strings so neither is ever serialized as null.
    /// </summary>
    public class PathDataModel
    {
        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }

        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        public PathDataModel()
        {
            Type = "";
            Id = "";
        }

        public override string ToString()
        {
            return "type:" + Type + ", id:" + Id;
        }
    }

    /// <summary>
    /// Holds the self link that BookmarkToDataModel sets on each bookmark.
    /// </summary>
    public class RelationsDataModel
    {
        public PathDataModel self { get; set; }
    }

    /// <summary>
    /// Result of the newReference task: the reference text and its time as a string.
    /// </summary>
    public class NewBookmarkReferenceDataModel
    {
        public string reference { get; set; }
        public string time { get; set; }
    }
}
