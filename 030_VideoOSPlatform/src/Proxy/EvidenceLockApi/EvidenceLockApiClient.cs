/*
 * Wraps the server's evidenceLocks REST resource as typed calls. Initialize checks the server
 * version, and only a supported server gets the inherited communication set up. After that, each
 * operation builds its JSON body with JsonBuilder and sends it through the inherited GET, PATCH,
 * POST or DELETE retry helpers. Get, Create and Search read the reply from different keys ("data",
 * "result" and "array"). They all turn each record into an EvidenceLockDataModel through one
 * private converter. Update and Delete discard whatever the server returns.
 */
using System.Collections.Generic;
using System.Globalization;

using VideoOS.Platform.JsonHandling;
using VideoOS.Platform.Login;
using VideoOS.Platform.Proxy.RestApi;

namespace VideoOS.Platform.Proxy.EvidenceLockApi
{
    /// <summary>
    /// EvidenceLockApiClient
    /// </summary>
    public class EvidenceLockApiClient : RestApiBase, IEvidenceLockApiClient
    {
        /// <summary>
        /// Used as the first path segment of every request URL, and stored as the type of each
        /// returned model's relations.self path.
        /// </summary>
        private const string MyResourceName = "evidenceLocks";

        /// <summary>
        /// RestApi constructor
        /// </summary>
        public EvidenceLockApiClient()
        {
        }

        /// <summary>
        /// General Initialize.  Will set up communication with the server and authentication tokens.
        /// 
        /// The managed application do not need to call this Initialization.
        /// </summary>
        /// <param name="loginSettings">The LoginSettings with the token information and server information</param>
        /// <param name="debug">Receive message traces from client-server communication</param>
        public new void Initialize(LoginSettings loginSettings, bool debug)
        {
            if (loginSettings == null)
            {
                throw new System.ArgumentNullException("loginSettings");
            }

            // This is read before the version check, so loginSettings must also carry server
            // product information.
            var productVersion = loginSettings.ServerProductInfo.ProductVersion;
            // The major and minor parts are compared numerically: "24.2" and "25.1" pass, "3.0"
            // fails. Older servers get an exception instead of an initialized client.
            if (!IsVersionBelow(productVersion, 24, 2))
            {
                // Only a server at or above the 24.2 threshold reaches the base setup, and the
                // method returns here so the throw below is skipped.
                base.Initialize(loginSettings, debug);
                return;
            }    
            // Reached only for servers below the threshold, so no communication is set up for
            // them.
            throw new CommunicationDRARIVELException("Server does not support /evidenceLocks RestAPI");
        }

        public void Close()
        {
            // Close adds no logic of its own, so calling Close and then Dispose runs Dispose
            // twice.
            Dispose();
        }

        public EvidenceLockDataModel EvidenceLockGet(System.Guid evidenceLockId)
        {
            // Guid formatting gives the hyphenated form, for example
            // "evidenceLocks/3f2504e0-4f89-11d3-9a0c-0305e82c3301".
            var resourceString = string.Format(CultureInfo.InvariantCulture, "{0}/{1}", MyResourceName, evidenceLockId);

            var retString = GetRequestWithRetry(resourceString);
            // A null reply is passed straight back to the caller as a null model, not as an
            // exception.
            if (retString != null)
            {
                var json = new JsonObject(retString);
                // Single-record replies wrap the record under "data", unlike Create ("result") and
                // Search ("array").
                return JsonToEvidenceLockDataModel(json.GetChild("data"));
            }
            return null;
        }

        /// <summary>
        /// Sends a PATCH with a new device list and any supplied times, text fields and retention
        /// settings. deviceIds must not be null, because the foreach below would throw on it.
        /// </summary>
        public void EvidenceLockUpdate(System.Guid evidenceLockId, System.Guid[] deviceIds, System.DateTime? startTime, System.DateTime? tagTime, System.DateTime? endTime, string reference, string header, string description, 
            int retentionUnits, string retentionType, System.DateTime? retentionExpire)
        {

            var meta = new JsonBuilder();
            var pathsBuilder = new JsonBuilder(true);
            // Each device becomes an object {"type":"cameras","id":"<guid>"}, so every id is sent
            // as a camera whatever kind of device it is.
            foreach (var deviceId in deviceIds)
            {
                var jnElementBuilder = new JsonBuilder();
                jnElementBuilder.AppendKeyString("type", "cameras");
                jnElementBuilder.AppendKeyString("id", deviceId.ToString());
                pathsBuilder.AppendElement(jnElementBuilder.ToJson());
            }
            // The device list is always sent, so an empty deviceIds array sends an empty
            // devicePaths list.
            meta.AppendKeyValue("devicePaths", pathsBuilder.ToJson());
            // Each time is added only when supplied. The "o" round-trip format gives, for example,
            // 2024-05-01T12:00:00.0000000Z for a UTC value, and the same text with no suffix for a
            // value of unspecified kind.
            if (startTime.HasValue)
                meta.AppendKeyString("startTime", startTime.Value.ToString("o", CultureInfo.InvariantCulture));
            if (tagTime.HasValue)
                meta.AppendKeyString("tagTime", tagTime.Value.ToString("o", CultureInfo.InvariantCulture));
            if (endTime.HasValue)
                meta.AppendKeyString("endTime", endTime.Value.ToString("o", CultureInfo.InvariantCulture));
            // Unlike the times, these three text fields are appended even when the caller passes
            // null.
            meta.AppendKeyString("header", header);
            meta.AppendKeyString("description", description);
            meta.AppendKeyString("reference", reference);
            // Retention is sent only when both parts are meaningful. For example, retentionUnits 0
            // or a null retentionType leaves retentionOption out entirely.
            if ((retentionType != null) && (retentionUnits != 0))
            {
                var retentionOptionJson = new JsonBuilder();
                retentionOptionJson.AppendKeyString("retentionType", retentionType);
                // Units are passed through AppendKeyValue, like the other ready-made JSON
                // fragments, not as a quoted string.
                retentionOptionJson.AppendKeyValue("retentionUnits", retentionUnits.ToString(CultureInfo.InvariantCulture));
                meta.AppendKeyValue("retentionOption", retentionOptionJson.ToString());
            }
            if (retentionExpire.HasValue)
                meta.AppendKeyString("retentionExpire", retentionExpire.Value.ToString("o", CultureInfo.InvariantCulture));

            var postData = meta.ToJson();

            var resourceString = string.Format(CultureInfo.InvariantCulture, "{0}/{1}", MyResourceName, evidenceLockId);
            // The PATCH reply is not inspected, so this method gives the caller no result.
            PatchRequestWithRetry(resourceString, postData);
        }

        /// <summary>
        /// create new Evidence Lock
        /// </summary>
        public EvidenceLockDataModel EvidenceLockCreate(System.Guid evidenceLockId, System.Guid[] deviceIds, System.DateTime startTime, System.DateTime tagTime, System.DateTime endTime, string reference, string header, string description,
            System.DateTime retentionExpire, int retentionUnits = 0, string retentionType = null)
        {            
            // Unlike Update, every time is required here and always sent. The new lock's id goes
            // in the body rather than in the URL.
            var meta = new JsonBuilder();
            var pathsBuilder = new JsonBuilder(true);
            foreach (var deviceId in deviceIds)
            {
                var jnElementBuilder = new JsonBuilder();
                jnElementBuilder.AppendKeyString("type", "cameras");
                jnElementBuilder.AppendKeyString("id", deviceId.ToString());
                pathsBuilder.AppendElement(jnElementBuilder.ToJson());
            }
            meta.AppendKeyValue("devicePaths", pathsBuilder.ToJson());
            meta.AppendKeyString("id", evidenceLockId.ToString());
            meta.AppendKeyString("startTime", startTime.ToString("o", CultureInfo.InvariantCulture));
            meta.AppendKeyString("tagTime", tagTime.ToString("o", CultureInfo.InvariantCulture));
            meta.AppendKeyString("endTime", endTime.ToString("o", CultureInfo.InvariantCulture));
            meta.AppendKeyString("reference", reference);
            meta.AppendKeyString("header", header);
            meta.AppendKeyString("description", description);
            // retentionOption is always sent, even with the defaults of 0 units and a null type.
            var retentionOptionJson = new JsonBuilder();
            retentionOptionJson.AppendKeyString("retentionType", retentionType);
            retentionOptionJson.AppendKeyValue("retentionUnits", retentionUnits.ToString(CultureInfo.InvariantCulture));
            meta.AppendKeyValue("retentionOption", retentionOptionJson.ToJson());
            meta.AppendKeyString("retentionExpire", retentionExpire.ToString("o", CultureInfo.InvariantCulture));

            var postData = meta.ToJson();

            // Creation posts to the collection itself, with no id segment.
            var resourceString = MyResourceName;
            // The status code is needed because a reply body alone is not accepted as success.
            var (retString, retResponseStatusCode) = PostRequestWithRetry(resourceString, postData);
            if (retString != null)
            {
                var result = JsonObject.Parse(retString);
                if (result != null)
                {
                    var resource = result.GetChild("result");
                    // Only 201 with a "result" object counts as created. For example, a 200 reply
                    // with a result still falls through to the exception.
                    if (retResponseStatusCode == 201 && (resource != null))
                    {
                        return JsonToEvidenceLockDataModel(resource);
                    }
                }
                // Reached when the body does not parse, when "result" is missing, or when the
                // status is not 201.
                throw new DRARIVELException(string.Format(CultureInfo.InvariantCulture, "Bookmark: Unexpected HTTP status code: {0}", retResponseStatusCode));
            }
            // Only a null reply body returns null. Every other failure throws.
            return null;
        }        

        /// <summary>
        /// search Evidence Locks
        /// </summary>
        public EvidenceLockDataModel[] EvidenceLockSearch(System.Guid[] deviceIds, string searchText, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerContains, string descriptionContains, string[] users,
            System.DateTime? createdFromTime, System.DateTime? createdToTime, System.DateTime? markedDataFromTime, System.DateTime? markedDataToTime, System.DateTime? tagTimeFromTime, System.DateTime? tagTimeToTime, 
            System.DateTime? retentionExpireFrom, System.DateTime? retentionExpireTo, int pageIndex, int pageSize, string sortOrder, bool sortAscending
        )
        {
            // Builds a filter object in which most criteria are optional. Only the four search
            // flags, searchText, headerContains, descriptionContains and sortAscending are always
            // sent.
            var meta = new JsonBuilder();

            // A null or empty deviceIds leaves devicePaths out, so the search is not limited by
            // device.
            if (deviceIds != null && System.Linq.Enumerable.Any(deviceIds))
            {
                var pathsBuilder = new JsonBuilder(true);
                foreach (var deviceId in deviceIds)
                {
                    var jnElementBuilder = new JsonBuilder();
                    jnElementBuilder.AppendKeyString("type", "cameras");
                    jnElementBuilder.AppendKeyString("id", deviceId.ToString());
                    pathsBuilder.AppendElement(jnElementBuilder.ToJson());
                }

                meta.AppendKeyValue("devicePaths", pathsBuilder.ToJson());
            }

            meta.AppendKeyString("searchText", searchText);
            // bool.ToString gives "True" or "False". Lowercasing it yields the JSON literals true
            // and false.
            meta.AppendKeyValue("searchHeader", searchHeader.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture));
            meta.AppendKeyValue("searchDescription", searchDescription.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture));
            meta.AppendKeyValue("searchReference", searchReference.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture));
            meta.AppendKeyValue("searchUser", searchUser.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture));
            meta.AppendKeyString("headerContains", headerContains);
            meta.AppendKeyString("descriptionContains", descriptionContains);
            // The users list follows the same rule as devices: it is left out when null or empty.
            if (users != null && System.Linq.Enumerable.Any(users))
            {
                var usersBuilder = new JsonBuilder(true);
                foreach (var user in users)
                {
                    usersBuilder.AppendElement(user);
                }
                meta.AppendKeyValue("users", usersBuilder.ToJson());
            }

            if (createdFromTime != null) meta.AppendKeyString("createdFromTime", createdFromTime.Value.ToString("o", CultureInfo.InvariantCulture));
            if (createdToTime != null) meta.AppendKeyString("createdToTime", createdToTime.Value.ToString("o", CultureInfo.InvariantCulture));
            // The parameter names and JSON keys differ here. Marked-data times go out as fromTime
            // and toTime, tag times as tagFromTime and tagToTime, and retention expiry as
            // expireFromTime and expireToTime.
            if (markedDataFromTime != null) meta.AppendKeyString("fromTime", markedDataFromTime.Value.ToString("o", CultureInfo.InvariantCulture));
            if (markedDataToTime != null) meta.AppendKeyString("toTime", markedDataToTime.Value.ToString("o", CultureInfo.InvariantCulture));
            if (tagTimeFromTime != null) meta.AppendKeyString("tagFromTime", tagTimeFromTime.Value.ToString("o", CultureInfo.InvariantCulture));
            if (tagTimeToTime != null) meta.AppendKeyString("tagToTime", tagTimeToTime.Value.ToString("o", CultureInfo.InvariantCulture));
            if (retentionExpireFrom != null) meta.AppendKeyString("expireFromTime", retentionExpireFrom.Value.ToString("o", CultureInfo.InvariantCulture));
            if (retentionExpireTo != null) meta.AppendKeyString("expireToTime", retentionExpireTo.Value.ToString("o", CultureInfo.InvariantCulture));
            // sortOrder is omitted when null, but sortAscending below is always sent.
            if (sortOrder != null) meta.AppendKeyString("sortOrder", sortOrder);
            meta.AppendKeyValue("sortAscending", sortAscending.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture));

            // Paging travels in the query string, not in the body. For example, pageIndex 0 and
            // pageSize 50 give "evidenceLocks?task=searchTime&page=0&size=50".
            var resourceString = string.Format(CultureInfo.InvariantCulture, "{0}?task=searchTime&page={1}&size={2}", MyResourceName, pageIndex, pageSize);
            var postData = meta.ToJson();

            var (retString, retResponseStatusCode) = PostRequestWithRetry(resourceString, postData);
            if (retString != null)
            {
                var json = JsonObject.Parse(retString);
                if (json != null)
                {
                    var array = json.GetChild("array");
                    // Only a 200 reply with an "array" child is turned into results. An array with
                    // no children yields an empty result array, not null.
                    if (retResponseStatusCode == 200 && (array != null))
                    {
                        List<EvidenceLockDataModel> ret = new List<EvidenceLockDataModel>();
                        foreach (JsonObject child in array.GetChildren())
                        {
                            ret.Add(JsonToEvidenceLockDataModel(child));
                        }
                        return ret.ToArray();
                    }
                }
                // Raised when the body does not parse, when "array" is missing, or when the status
                // is not 200. A null body instead returns null below.
                throw new DRARIVELException(string.Format(CultureInfo.InvariantCulture, "EvidenceLock: Unexpected HTTP status code: {0}", retResponseStatusCode));
            }
            return null;
        }

        public string EvidenceLockGetNewReference()
        {
            // Always returns the same fixed text without contacting the server, whatever state the
            // client is in.
            return "MarkedDataRef";
        }

        public void EvidenceLockDelete(System.Guid evidenceLockId)
        {
            var resourceString = string.Format(CultureInfo.InvariantCulture, "{0}/{1}", MyResourceName, evidenceLockId);
            // As with Update, the reply is discarded and nothing is returned to the caller.
            DeleteRequestWithRetry(resourceString);
        }

        /// <summary>
        /// Convert json to  EvidenceLock data model for internal use
        /// </summary>
        /// <param name="json">The received json</param>
        /// <returns>EvidenceLock data model</returns>
        private static EvidenceLockDataModel JsonToEvidenceLockDataModel(JsonObject json)
        {
            string idString = json.GetChild("relations").GetChild("self").GetString("id");      // the Id is not passed as normal id field, need to extract it from relations->self
            string reference = json.GetString("reference");
            // GetDateTime's result is parsed again here. If the text carries a Z or an offset,
            // DateTime.Parse without styles converts it to local time.
            System.DateTime startTime = System.DateTime.Parse(json.GetDateTime("startTime"), CultureInfo.InvariantCulture);
            System.DateTime tagTime = System.DateTime.Parse(json.GetDateTime("tagTime"), CultureInfo.InvariantCulture);
            System.DateTime endTime = System.DateTime.Parse(json.GetDateTime("endTime"), CultureInfo.InvariantCulture);
            string header = json.GetString("header");
            string description = json.GetString("description");
            string user = json.GetString("user");
            // A missing or unparseable time throws here, so every record must carry all six of
            // these times.
            System.DateTime retentionExpire = System.DateTime.Parse(json.GetDateTime("retentionExpire"), CultureInfo.InvariantCulture);
            // These two keys are looked up with capital initials, exactly as spelled, unlike the
            // other fields.
            System.DateTime created = System.DateTime.Parse(json.GetDateTime("Created"), CultureInfo.InvariantCulture);
            System.DateTime lastModified = System.DateTime.Parse(json.GetDateTime("LastModified"), CultureInfo.InvariantCulture);
            // The size is read as a double and then truncated to long in the model. For example,
            // 1234.9 becomes 1234.
            double retentionSize = json.GetDouble("retentionSize");
            // The self path is rebuilt from the extracted id, and its type is fixed to the
            // resource name. new Guid throws FormatException if the id text is not a valid Guid.
            var relations = new RelationsDataModel()
            {
                self = new PathDataModel()
                {
                    id = new System.Guid(idString),
                    type = MyResourceName,
                }
            };

            // A record without devicePaths still gets an empty array, never null.
            var devicePathsJson = json.GetChild("devicePaths");
            var devicePaths = new List<PathDataModel>();
            if (devicePathsJson != null)
            {
                foreach (JsonObject child in devicePathsJson.GetChildren())
                    {
                        var type = child.GetString("type");
                        // Each device id must be valid Guid text, or the whole conversion throws.
                        var id = new System.Guid(child.GetString("id"));
                        var device = new PathDataModel()
                        {
                            type = type,
                            id = id
                        };
                        devicePaths.Add(device);
                    }
                }
            int? retentionUnits = null;
            string retentionType = null;
            // Without a retentionOption key, the returned model still gets a
            // RetentionOptionDataModel, with both values null.
            var retentionOptionJson = json.GetChild("retentionOption");
            if (retentionOptionJson != null)
            {
                retentionUnits = retentionOptionJson.GetInteger("retentionUnits");
                retentionType = retentionOptionJson.GetString("retentionType");
            }
            return new EvidenceLockDataModel()
            {
                id = idString,
                devicePaths = devicePaths.ToArray(),
                user = user,
                reference = reference,
                startTime = startTime,
                tagTime = tagTime,
                endTime = endTime,
                header = header,
                description = description,
                relations = relations,
                created = created,
                lastModified = lastModified,
                retentionExpire = retentionExpire,
                retentionSize = (long)retentionSize,
                retentionOption = new RetentionOptionDataModel()
                {
                    retentionUnits = retentionUnits,
                    retentionType = retentionType
                },
            };
        }
    }
}
