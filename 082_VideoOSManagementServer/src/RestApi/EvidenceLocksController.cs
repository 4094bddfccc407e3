/*
 * Serves the evidenceLocks REST route. GET returns one marked-data record by GUID or, with the
 * tasks parameter, the list of tasks. POST creates a record, runs a search or issues a new
 * reference, chosen by the task parameter. PATCH changes selected fields of a record, and DELETE
 * removes one. Each action opens a request context from the injected factory inside a using block
 * and hands it to the MarkedData and Device calls. Records become response models through
 * EvidenceLockToDataModel, which needs a map from device GUID to device type to name each device
 * path's resource, and errors are reported by throwing exceptions.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Web.Http;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Common;
using VideoOS.Management.Server.ConfigurationApi;
using VideoOS.Management.Server.BusinessObjects;
using VideoOS.Management.Server.Log;
using VideoOS.Management.Server.Properties;
using VideoOS.Management.Server.SDK.Common;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Util;
using VideoOS.Management.Server.SDK.Options;
using VideoOS.Common.Integration;
using VideoOS.Management.Server.PersistenceData;
using VideoOS.WebService.Common.ServerCommandService;

namespace VideoOS.Management.Server.RestApi
{
    /// <summary>
    /// A Controller serving EvidenceLocks Configuration API
    /// </summary>
    [System.Web.Http.Route("api/evidenceLocks/{pathId?}")]
    public class EvidenceLocksController : ApiController
    {
        /// <summary>
        /// Source of per-request contexts, set once by a constructor and shared by every action of
        /// this controller instance.
        /// </summary>
        private readonly IRestApiRequestContextFactory _requestContextFactory;

        /// <summary>
        /// Lets the caller supply the factory; the public parameterless constructor chains here
        /// with a new RestApiRequestContextFactory.
        /// </summary>
        internal EvidenceLocksController(IRestApiRequestContextFactory requestContextFactory)
        {
            _requestContextFactory = requestContextFactory;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EvidenceLocksController"/> class.
        /// </summary>
        public EvidenceLocksController() : this(new RestApiRequestContextFactory()) { }

        /// <summary>
        /// Performs a Get request
        /// </summary>
        [HttpGet]
        public IHttpActionResult Get(string pathId = null)
        {
            // Response body, serialized as a JSON object holding either a "tasks" key or a "data"
            // key.
            Dictionary<string, object> jsonResult = new Dictionary<string, object>();
            // The context is disposed when the action returns or throws, so nothing built from it
            // should be kept past this block.
            using (IRestApiRequestContext requestContext = _requestContextFactory.GetRequestContext(Request))
            {
                // Without an id the only supported GET is the task listing; any other
                // collection-level GET is rejected below.
                if (pathId == null)
                {
                    // The listed ids, "searchTime" and "newReference", are the same strings that
                    // Post switches on for its task parameter, so the two lists must be changed
                    // together.
                    if (requestContext.RestApiRequestParameters.Tasks)
                    {
                        List<object> tasks = new List<object>();
                        var bookmarkSearchTime = new Dictionary<string, object>()
                        {
                            {"id", "searchTime"},
                            {"displayName", ConfigurationApiResources.TaskBookmarkSearchTime}
                        };
                        tasks.Add(bookmarkSearchTime);
                        var evidenceLockNewReference = new Dictionary<string, object>()
                        {
                            {"id", "newReference"},
                            {"displayName", ConfigurationApiResources.TaskEvidenceLockNewReference}
                        };
                        tasks.Add(evidenceLockNewReference);
                        jsonResult.Add("tasks", tasks);

                        return Ok(jsonResult);
                    }
                    // Reached when there is no id and the tasks flag is not set.
                    throw new ArgumentException("Unknown request");
                }

                // The id must parse as a GUID; the parsed value's ToString gives the lowercase
                // hyphenated form, so braced or uppercase input finds the same record.
                if (!Guid.TryParse(pathId, out var id))
                {
                    throw new ArgumentException("Invalid id");
                }

                // Only records of the MarkedData type are looked up; null means there is no such
                // record, which becomes a path-not-found fault.
                var resultEvidenceLock = MarkedData.QueryMarkedDataItem(requestContext, id.ToString(), (int)MarkedDataDefinitions.MarkedDataTypes.MarkedData);

                if (resultEvidenceLock == null)
                {
                    throw new ConfigurationFaultException.PathNotFoundException($"evidenceLocks/{pathId}");
                }

                // we put back the deviceType
                Dictionary<Guid, string> deviceIdTypes = new Dictionary<Guid, string>();
                // Each stored device id is looked up to recover its type; ids whose device is not
                // found get no entry and later fall back to the "cameras" resource.
                foreach (var deviceIdString in resultEvidenceLock.DeviceIds)
                {

                    Device device = Device.QueryDeviceById(requestContext, deviceIdString.ToString());

                    if (device != null)
                    {
                        // Keyed by the parsed GUID so the Guid lookup in EvidenceLockToDataModel
                        // matches whatever casing the stored id string has.
                        deviceIdTypes[new Guid(device.Id)] = device.DeviceType.ToString();
                    }
                }
                jsonResult["data"] = EvidenceLockToDataModel(resultEvidenceLock, deviceIdTypes);

                return Ok(jsonResult);
            }
        }

        /// <summary>
        /// Performs a Post request
        /// </summary>
        [HttpPost]
        public IHttpActionResult Post([FromBody] JObject postContent, string pathId = null)
        {
            // The context wraps the whole switch, so each branch runs and returns inside it.
            using (IRestApiRequestContext requestContext = _requestContextFactory.GetRequestContext(Request))
            {
                // POST acts on the collection only; an id in the URL is refused before any task is
                // examined.
                if (pathId != null)
                {
                    throw new ArgumentException("No support for using URL with an id");
                }

                // The task query parameter picks the operation; no task at all means create a new
                // evidence lock.
                switch (requestContext.RestApiRequestParameters.Task)
                {
                    case "searchTime":
                        // Search results come back as 200 with an "array" of data models.
                        var searchTimeResult = PostSearchTime(requestContext, postContent);
                        return Ok(searchTimeResult);
                    case "newReference":
                        // The Location is empty because the new reference is generated in memory
                        // and not stored.
                        return Created("", PostCreateNewReference(requestContext));
                    case null:
                        // The out parameter hands back the created record so its id can form the
                        // Location header.
                        var res = PostCreateEvidenceLock(requestContext, postContent, out var resultEvidenceLock);
                        return Created($"evidenceLocks/{resultEvidenceLock.Id}", res);
                    default:
                        // Any task other than the three handled above is rejected.
                        throw new ArgumentException("Unknown task");
                }
            }
        }

        /// <summary>
        /// Performs a Delete request
        /// </summary>
        [HttpDelete]
        public IHttpActionResult Delete(string pathId=null)
        {
            // Delete returns 200 with no body once DeleteMarkedData returns.
            using (IRestApiRequestContext requestContext = _requestContextFactory.GetRequestContext(Request))
            {
                if (pathId == null)
                {
                    // A missing id raises ArgumentNullException here, while the other checks in
                    // this controller raise ArgumentException.
                    throw new ArgumentNullException(nameof(pathId));
                }

                // The id is only checked as a GUID here; the original pathId string, not the
                // parsed value, is what DeleteMarkedData receives.
                if (!Guid.TryParse(pathId, out var id))
                {
                    throw new ArgumentException("Invalid id");
                }

                MarkedData.DeleteMarkedData(requestContext, pathId, MarkedDataDefinitions.MarkedDataTypes.MarkedData);
                return Ok();
            }
        }
        /// <summary>
        /// Performs a Patch request
        /// </summary>
        [HttpPatch]
        public HttpResponseMessage Patch([FromBody] PatchEvidenceLockDataModel postContent, string pathId = null)
        {
            using (IRestApiRequestContext requestContext = _requestContextFactory.GetRequestContext(Request))
            {
                // If body is empty postContent == null
                if (postContent == null)
                {
                    // The JSON body is bound to PatchEvidenceLockDataModel before the action runs.
                    throw new ArgumentException("Incorrect formatted JSON");
                }
                // PATCH needs an id in the URL.
                if (pathId == null)
                {
                    throw new ArgumentException("EvidenceLock id missing");
                }

                new Guid(pathId); // throws if guid can not be resolved

                // The current record is loaded so fields left out of the body keep their stored
                // values; the whole record is written back further down.
                var resultEvidenceLock = MarkedData.QueryMarkedDataItem(requestContext, pathId, (int)MarkedDataDefinitions.MarkedDataTypes.MarkedData);
                if (resultEvidenceLock == null)
                {
                    throw new ConfigurationFaultException.PathNotFoundException("Evidence Lock not found");
                }

                // Each field is overwritten only when present; a JSON null is treated like an
                // absent field, so a field cannot be cleared to null through this call.
                if (postContent.startTime != null)
                {
                    resultEvidenceLock.StartTime = (DateTime)postContent.startTime;
                }

                if (postContent.endTime != null)
                {
                    resultEvidenceLock.EndTime = (DateTime)postContent.endTime;
                }

                if (postContent.tagTime != null)
                {
                    resultEvidenceLock.TagTime = (DateTime)postContent.tagTime;
                }

                if (postContent.header != null)
                {
                    resultEvidenceLock.Header = postContent.header;
                }

                if (postContent.description != null)
                {
                    resultEvidenceLock.Description = postContent.description;
                }

                if (postContent.reference != null)
                {
                    resultEvidenceLock.Reference = postContent.reference;
                }

                // The retention block runs only when retentionOption is sent; the expiry is then
                // recalculated from whatever retention type is on the record after this step.
                if (postContent.retentionOption != null)
                {
                    if (postContent.retentionOption.retentionType != null)
                    {
                        // An empty retentionType string converts to 0; an unknown name throws.
                        resultEvidenceLock.RetentionType = ConvertRetentionTypeToInt( postContent.retentionOption.retentionType);
                    }
                    if (postContent.retentionOption.retentionUnits != null)
                    {
                        // Units are checked only when retentionType is sent in the same body and
                        // is neither UserDefined nor Indefinite; for example retentionType "Days"
                        // with retentionUnits 0 is rejected, while retentionUnits 0 alone is
                        // stored.
                        if (postContent.retentionOption.retentionType != null)
                            if (postContent.retentionOption.retentionType != OptionType.UserDefined.ToString() && postContent.retentionOption.retentionType != OptionType.Indefinite.ToString())
                                if (postContent.retentionOption.retentionUnits < 1)
                                    throw new PropertyInvalidException("RetentionUnits must be 1 or greater", "RetentionUnits");

                        resultEvidenceLock.RetentionUnits = (int)postContent.retentionOption.retentionUnits;
                    }
                    // Expiry is counted from the record's Created time, not from now; a record
                    // created on the 1st with Days and 10 units expires on the 11th. A type of 0
                    // matches no case and leaves the expiry as stored.
                    switch (resultEvidenceLock.RetentionType)
                    {
                        case (int)OptionType.Days:
                            resultEvidenceLock.RetentionExpire = resultEvidenceLock.Created.AddDays(resultEvidenceLock.RetentionUnits);
                            break;
                        case (int)OptionType.Weeks:
                            // Weeks are converted to days, so 3 units add 21 days.
                            resultEvidenceLock.RetentionExpire = resultEvidenceLock.Created.AddDays(resultEvidenceLock.RetentionUnits * 7);
                            break;
                        case (int)OptionType.Month:
                            // AddMonths clamps to the last valid day, so a record created on 31
                            // January with 1 unit expires at the end of February.
                            resultEvidenceLock.RetentionExpire = resultEvidenceLock.Created.AddMonths(resultEvidenceLock.RetentionUnits);
                            break;
                        case (int)OptionType.Years:
                            resultEvidenceLock.RetentionExpire = resultEvidenceLock.Created.AddYears(resultEvidenceLock.RetentionUnits);
                            break;
                        case (int)OptionType.Indefinite:
                            // Indefinite always stores the maximum date and -1 units, whatever
                            // units were sent.
                            resultEvidenceLock.RetentionExpire = DateTime.MaxValue;
                            resultEvidenceLock.RetentionUnits = -1;
                            break;
                        case (int)OptionType.UserDefined:
                            // UserDefined needs retentionExpire in the same body, even if the
                            // record already holds an expiry.
                            if (postContent.retentionExpire == null)
                            {
                                throw new PropertyInvalidException("EvidenceLock retentionExpire is missing", nameof(postContent.retentionExpire));
                            }
                            // Converted to UTC before comparing with UtcNow; a value of
                            // unspecified kind is treated as local time by ToUniversalTime.
                            resultEvidenceLock.RetentionExpire = ((DateTime)postContent.retentionExpire).ToUniversalTime();
                            if (resultEvidenceLock.RetentionExpire <= DateTime.UtcNow)
                            {
                                throw new PropertyInvalidException("EvidenceLock retentionExpire must be in the future", nameof(postContent.retentionExpire));
                            }
                            break;
                    }
                }

                // The verified id list replaces the whole device list rather than adding to it.
                if (postContent.devicePaths != null)
                {
                    resultEvidenceLock.DeviceIds = JObjectUtil.VerifyDeviceIds(postContent.devicePaths);
                }

                // All fields are written back together; faults and warnings come back through the
                // two out lists.
                MarkedData.UpdateMarkedData(requestContext, pathId, resultEvidenceLock.MarkedDataType, resultEvidenceLock.DeviceIds, resultEvidenceLock.Reference,resultEvidenceLock.Header, resultEvidenceLock.Description,resultEvidenceLock.StartTime,resultEvidenceLock.TagTime, resultEvidenceLock.EndTime,resultEvidenceLock.UseRetention, resultEvidenceLock.RetentionType, resultEvidenceLock.RetentionUnits, resultEvidenceLock.RetentionExpire, out var marksErrorFaultString, out var marksErrorWarningString);

                // Only the first fault is reported, as an ArgumentException carrying its message.
                if (marksErrorFaultString != null && marksErrorFaultString.Any())
                {
                    throw new ArgumentException(marksErrorFaultString.First().Message);
                }

                // Reaching this point means the update raised no fault, so the status is 200 even
                // when there are warnings.
                var response = Request.CreateResponse(HttpStatusCode.OK);
                if (marksErrorWarningString != null && marksErrorWarningString.Any())
                {
                    // Only the first warning's message is returned, inside a small JSON object
                    // built by string concatenation.
                    response.Content = new StringContent("{ \"warning\" : \"" + marksErrorWarningString[0].Message + "\"}", Encoding.UTF8, "application/json");
                }

                return response;

            }
        }


        /// <summary>
        /// Maps a device type name to the REST collection used in device paths;
        /// EvidenceLockToDataModel looks up each device's type here.
        /// </summary>
        private static Dictionary<string, string> mediaTypesToResoure = new Dictionary<string, string>
        {
            { "Camera" , "cameras" },
            { "Microphone" , "microphones" },
            { "Speaker" , "speakers" },
            {"", "unknown device id"}
        };

        /// <summary>
        /// Builds every field of a new record from the body, filling defaults for missing values,
        /// validates retention, stores the record and returns both the stored record and its data
        /// model.
        /// </summary>
        private static Dictionary<string, object> PostCreateEvidenceLock(IRestApiRequestContext requestContext, JObject postContent, out MarkedDataDataContract resultEvidenceLock)
        {
            if (postContent == null)
            {
                throw new ArgumentException("Incorrect formatted JSON");
            }
            // Gives the device ids plus a map from device GUID to device type, which is later used
            // to render the device paths.
            JObjectUtil.FetchDeviceIdAndTypes(postContent, out var ids, out var mediaTypes, out var deviceTypes);
            // Device ids are upper-cased with the invariant culture before they are stored.
            var deviceIds = ids.Select(x => x.ToString().ToUpper(CultureInfo.InvariantCulture)).ToArray();

            string id;
            // A client-supplied id is used only when it parses as a GUID; a missing or invalid id
            // is replaced by a new GUID without any error.
            if (postContent.TryGetValue("id", out var jId) && Guid.TryParse(jId.Value<string>(), out _))
            {
                id = jId.Value<string> ();
            }
            else
            {
                id = Guid.NewGuid().ToString();
            }

            string reference;
            // Any token, string or not, is stored as its text.
            if (postContent.TryGetValue("reference", out JToken jref))
            {
                reference = jref.ToString();
            }
            else
            {
                // Default reference used when the body has none, the same text
                // PostCreateNewReference returns.
                reference = "MarkedDataRef";
            }

            var startTime = JObjectUtil.GetTimeValue(postContent, "startTime"); // min value if missing
            var tagTime = JObjectUtil.GetTimeValue(postContent, "tagTime"); // min value if missing
            var endTime = JObjectUtil.GetTimeValue(postContent, "endTime"); // min value if missing

            var header = JObjectUtil.GetStringValue(postContent, "header", true);
            var description = JObjectUtil.GetStringValue(postContent, "description", true); 
            JObjectUtil.GetRetentionOptions(postContent, out int retentionUnits, out string retentionType); // min value if missing
            // A missing or empty retention type becomes 0.
            var resultRetentionType = ConvertRetentionTypeToInt(retentionType);
            // Check correct values for different RetentionTypes
            switch (resultRetentionType)
            {
                // UserDefined, Indefinite and 0 need no unit count; Days, Weeks, Month and Years
                // need 1 or more units.
                case (int)OptionType.UserDefined:
                case (int)OptionType.Indefinite:
                case 0:
                    break;
                default:
                    if (retentionUnits < 1)
                        throw new PropertyInvalidException("RetentionUnits must be 1 or greater", "RetentionUnits");
                    break;
            }

            DateTime retentionExpire = DateTime.MinValue;
            // Captured once so every unit-based expiry is counted from the same moment.
            var utcNow = DateTime.UtcNow;
            // common code to calculate retentionExpire, 'retentionExpire' can/will be overridden below
            retentionExpire = JObjectUtil.GetTimeValue(postContent, "retentionExpire").ToUniversalTime();
            // The retentionExpire read from the body is kept only in the default branch; each
            // unit-based type replaces it, so Days with 7 units expires seven days after utcNow.
            switch (resultRetentionType)
            {
                case (int)OptionType.Days:
                    retentionExpire = utcNow.AddDays(retentionUnits);
                    break;
                case (int)OptionType.Weeks:
                    retentionExpire = utcNow.AddDays(retentionUnits * 7);
                    break;
                case (int)OptionType.Month:
                    retentionExpire = utcNow.AddMonths(retentionUnits);
                    break;
                case (int)OptionType.Years:
                    retentionExpire = utcNow.AddYears(retentionUnits);
                    break;
                case (int)OptionType.Indefinite:
                    retentionExpire = DateTime.MaxValue;
                    retentionUnits = -1;
                    break;
                default:// Only Retain until specified date left
                    // The default branch covers UserDefined and type 0; both need an expiry from
                    // the body that lies in the future, so a body with neither a retention type
                    // nor a future retentionExpire is rejected.
                    if (retentionExpire <= DateTime.UtcNow)
                    {
                        throw new PropertyInvalidException("EvidenceLock retentionExpire must be in the future", nameof(retentionExpire));
                    }
                    // A request without a type but with a future expiry is stored as UserDefined.
                    if (resultRetentionType == 0)
                        resultRetentionType = (int)OptionType.UserDefined;
                    break;
            }
            // Created records always have retention switched on.
            var evidenceLock = MarkedData.CreateMarkedData(requestContext, id, deviceIds, reference, header, description, (int)MarkedDataDefinitions.MarkedDataTypes.MarkedData, startTime, tagTime, endTime, true, resultRetentionType, retentionUnits, retentionExpire);

            var retVal = new Dictionary<string, object>();

            // Device types come from the request body, not from a device lookup as in Get.
            retVal["result"] = EvidenceLockToDataModel(evidenceLock, deviceTypes);
            resultEvidenceLock = evidenceLock;
            return retVal;
        }


        /// <summary>
        /// Reads every filter from the body with defaults, resolves paging, runs one search and
        /// renders each hit with the request's device-type map.
        /// </summary>
        private static Dictionary<string, object> PostSearchTime(IRestApiRequestContext requestContext, JObject postContent)
        {
            if (postContent == null)
            {
                throw new ArgumentNullException(nameof(postContent));
            }

            JObjectUtil.FetchDeviceIdAndTypes(postContent, out var ids, out var mediaTypes, out var deviceTypes);
            // Ids are passed as given, without the upper-casing applied on create.
            var deviceIds = ids.Select(x => x.ToString()).ToArray();

            // The header, reference, user and description flags default to false when absent.
            string searchText = JObjectUtil.GetStringValue(postContent, "searchText", true);
            bool searchHeader = JObjectUtil.GetBoolValue(postContent,"searchHeader", false);
            bool searchReference=JObjectUtil.GetBoolValue(postContent, "searchReference", false);
            bool searchUser = JObjectUtil.GetBoolValue(postContent, "searchUser", false);
            bool searchDescription = JObjectUtil.GetBoolValue(postContent, "searchDescription", false);
            string[] users = JObjectUtil.GetStringListValue(postContent, "users", true);
            string headerContains = JObjectUtil.GetStringValue(postContent, "headerContains", true);
            string descriptionContains = JObjectUtil.GetStringValue(postContent, "descriptionContains", true);
            // Each time filter defaults to DateTime.MinValue when absent.
            var createdFromTime = JObjectUtil.GetTimeValue(postContent, "createdFromTime", DateTime.MinValue); 
            var createdToTime = JObjectUtil.GetTimeValue(postContent, "createdToTime", DateTime.MinValue); 
            var fromTime = JObjectUtil.GetTimeValue(postContent, "fromTime", DateTime.MinValue); 
            var toTime = JObjectUtil.GetTimeValue(postContent, "toTime", DateTime.MinValue); 
            var tagFromTime = JObjectUtil.GetTimeValue(postContent, "tagFromTime", DateTime.MinValue); 
            var tagToTime = JObjectUtil.GetTimeValue(postContent, "tagToTime", DateTime.MinValue); 
            var expireFromTime = JObjectUtil.GetTimeValue(postContent, "expireFromTime", DateTime.MinValue); 
            var expireToTime = JObjectUtil.GetTimeValue(postContent, "expireToTime", DateTime.MinValue); 
            // Results sort by Header when no sortOrder is given, and ascending when sortAscending
            // is absent.
            string sortOrder = JObjectUtil.GetStringValue(postContent, "sortOrder", true) ?? "Header";
            bool sortAscending = JObjectUtil.GetBoolValue(postContent, "sortAscending", true); 
            // pagination default
            int page = JObjectUtil.GetNumberValue(postContent, "page");
            // A page of 0 in the body falls back to the request's PageStart parameter.
            if (page == 0)
                page = requestContext.RestApiRequestParameters.PageStart;
            int size = JObjectUtil.GetNumberValue(postContent, "size");
            // A size of 0 falls back to the request's PageSize parameter.
            if (size == 0)
                size = requestContext.RestApiRequestParameters.PageSize;
            // If page and size are both still 0, size becomes 100, so an empty body searches page
            // 0 with 100 items.
            if (page == 0 && size == 0)
                size = 100;

            var evidenceLocks = MarkedData.QueryMarkedDataSearch(requestContext, deviceIds, searchText, searchHeader, searchDescription, searchReference, searchUser, users, headerContains, descriptionContains, createdFromTime, createdToTime, fromTime, toTime, tagFromTime, tagToTime, expireFromTime, expireToTime, page, size, sortOrder, sortAscending);

            var evidenceLocksArray = new List<object>();
            // Records come back in the order the search returned them.
            foreach (var evidenceLock in evidenceLocks)
            {
                evidenceLocksArray.Add(EvidenceLockToDataModel(evidenceLock, deviceTypes));
            }

            return new Dictionary<string, object>
            {
                ["array"] = evidenceLocksArray.ToArray()
            };
        }
        /// <summary>
        /// The reference is built in memory with the current UTC time and nothing is stored.
        /// </summary>
        private static Dictionary<string, object> PostCreateNewReference(IRestApiRequestContext requestContext)
        {
            BookmarkReference res = new BookmarkReference()
            {
                Reference = "MarkedDataRef",
                Time = DateTime.UtcNow
            };

            return new Dictionary<string, object>
            {
                ["result"] = ReferenceToJson(res)
            };
        }

        /// <summary>
        /// The time is formatted through PropertyTypesHelper.GetValue before it is returned.
        /// </summary>
        private static NewBookmarkReferenceDataModel ReferenceToJson(BookmarkReference reference)
        {
            var json = new NewBookmarkReferenceDataModel()
            {
                time = PropertyTypesHelper.GetValue(reference.Time),
                reference = reference.Reference
            };
            return json;
        }

        /// <summary>
        /// An empty or null name gives 0. Enum.TryParse here is case-sensitive and also accepts
        /// numeric strings.
        /// </summary>
        private static int ConvertRetentionTypeToInt(string retentionTypeName)
        {
            if (string.IsNullOrEmpty(retentionTypeName))
            {
                return 0;
            }
            if (!System.Enum.TryParse(retentionTypeName, out OptionType parsedType))
            {
                throw new PropertyInvalidException("Unknown value", "retentionType");
            }
            return (int)parsedType;
        }

        /// <summary>
        /// Values with no named member of OptionType are rendered as their digits.
        /// </summary>
        private static string ConvertIntToRetentionTypeString(int unitsIndex)
        {
            return ((OptionType)unitsIndex).ToString();
        }

        /// <summary>
        /// Builds the response model for one record; mediaTypes maps each device GUID to its type
        /// name to choose the resource of each device path.
        /// </summary>
        private static EvidenceLockDataModel EvidenceLockToDataModel(MarkedDataDataContract evidenceLock, Dictionary<Guid, string> mediaTypes)
        {
            // The self relation points back at this evidence lock's own path.
            PathDataModel self = new PathDataModel()
            {
                Type = "evidenceLocks",
                Id = evidenceLock.Id.ToString()
            };
            var relation = new RelationsDataModel
            {
                self = self
            };
            List<PathDataModel> Paths = new List<PathDataModel>();
            foreach (string deviceIdString in evidenceLock.DeviceIds)
            {
                // Devices with no type in mediaTypes are shown as cameras.
                string sTmp = "cameras";
                // new Guid throws a FormatException if a stored device id does not parse.
                var deviceId = new Guid(deviceIdString);
                if (mediaTypes.TryGetValue(deviceId, out var mediaType))
                {
                    // A type found in mediaTypes replaces the default with the resource name from
                    // mediaTypesToResoure.
                    mediaTypesToResoure.TryGetValue(mediaType, out sTmp);
                }
                PathDataModel tmp = new PathDataModel()
                {
                    Type = sTmp,
                    Id = deviceIdString
                };
                Paths.Add(tmp);
            }
            // Retention type is rendered back to its name, so the response uses the same names
            // that POST and PATCH accept.
            EvidenceLockDataModel res = new EvidenceLockDataModel()
            {
                id = evidenceLock.Id,
                devicePaths = Paths.ToArray(),
                user = evidenceLock.UserName,
                reference = (evidenceLock.Reference),
                startTime = evidenceLock.StartTime,
                tagTime = evidenceLock.TagTime,
                endTime = evidenceLock.EndTime,
                header = evidenceLock.Header,
                description = evidenceLock.Description,
                relations = relation,
                created = evidenceLock.Created,
                lastModified = evidenceLock.LastModified,
                retentionExpire = evidenceLock.RetentionExpire,
                retentionSize = evidenceLock.RetentionSize,
                retentionOption = new RetentionOptionDataModel()
                {
                    retentionUnits = evidenceLock.RetentionUnits,
                    retentionType = ConvertIntToRetentionTypeString(evidenceLock.RetentionType),
                }
            };
            // The model is built fresh on each call and holds no reference to the request context.
            return res;
        }
        /// <summary>
        /// Input JSON for an EvidenceLock
        /// </summary>
        public class EvidenceLockDataModel
        {
            /// <summary>Gets or sets description</summary>
            public string description { get; set; }
            /// <summary>Gets or sets id</summary>
            public string id { get; set; }
            /// <summary>Gets or sets created</summary>
            public DateTime created { get; set; }
            /// <summary>Gets or sets lastModified</summary>
            public DateTime lastModified { get; set; }
            /// <summary>Gets or sets startTime</summary>
            public DateTime? startTime { get; set; }
            /// <summary>Gets or sets tagTime</summary>
            public DateTime? tagTime { get; set; }
            /// <summary>Gets or sets endTime</summary>
            public DateTime? endTime { get; set; }
            /// <summary>Gets or sets header</summary>
            public string header { get; set; }
            /// <summary>Gets or sets reference</summary>
            public string reference { get; set; }
            /// <summary>Gets or sets user</summary>
            public string user { get; set; }
            /// <summary>Gets or sets retentionExpire</summary>
            public DateTime retentionExpire { get; set; }
            /// <summary>Gets or sets retentionSize</summary>
            public long retentionSize { get; set; }
            /// <summary>Gets or sets retentionOption</summary>
            public RetentionOptionDataModel retentionOption { get; set; }
            /// <summary>Gets or sets devicePaths</summary>
            public PathDataModel[] devicePaths { get; set; }
            /// <summary>Gets or sets relations</summary>
            public RelationsDataModel relations { get; set; }
        }

        /// <summary>
        /// Input JSON for an PatchEvidenceLock
        /// </summary>
        public class PatchEvidenceLockDataModel
        {
            /// <summary>Gets or sets description</summary>
            public string description { get; set; }
            /// <summary>Gets or sets startTime</summary>
            public DateTime? startTime { get; set; }
            /// <summary>Gets or sets endTime</summary>
            public DateTime? endTime { get; set; }
            /// <summary>Gets or sets tagTime</summary>
            public DateTime? tagTime { get; set; }
            /// <summary>Gets or sets header</summary>
            public string header { get; set; }
            /// <summary>Gets or sets reference</summary>
            public string reference { get; set; }
            /// <summary>Gets or sets retentionExpire</summary>
            public DateTime? retentionExpire { get; set; }
            /// <summary>Gets or sets retentionOption</summary>
            public RetentionOptionDataModel retentionOption { get; set; }
            /// <summary>Gets or sets devicePaths</summary>
            public PathDataModel[] devicePaths { get; set; }
        }

        /// <summary>
        /// Input JSON for an retentionOptions
        /// </summary>
        public class RetentionOptionDataModel
        {
            /// <summary>Gets or sets retentionUnits</summary>
            public int? retentionUnits { get; set; }
            /// <summary>Gets or sets retentionType</summary>
            public string retentionType { get; set; }
        }
    }
}
