#pragma warning disable

namespace VideoOS.Platform.Proxy.BookmarkApi {
    
    
    #pragma warning disable 1591

        /// <summary>
        /// <para>RestApi for Bookmark handling (from 
        /// <see cref="T:VideoOS.Platform.Proxy.BookmarkApi.IBookmarkApiClient" />
        /// ).</para>
        /// <para>Used for creating and retrieving bookmarks stored in MeltaLio VMS.</para>
        /// </summary>
        public class BookmarkApiClient : VideoOS.Platform.Proxy.RestApi.RestApiBase, 
        VideoOS.Platform.Proxy.BookmarkApi.IBookmarkApiClient {
        
 /// <summary>
 /// Holds the status of the most recent POST and is overwritten on every call. Only the create,
 /// new-reference and search methods set it.
 /// </summary>
 private int httpStatus; 
 public BookmarkApiClient() {
        }

          
        /// <summary>
        /// <para>Method called internally at login to initialize this client.</para>
        /// <para>API users should not call this method.</para>
        /// </summary>
        /// <param name="loginSettings">
        /// Login settings that represents a logged in connection to a VMS after login.
        /// </param>
        /// <param name="debug">
        /// If true, writes raw debug output from communication into environment log file.
        /// </param>
        public void Initialize(VideoOS.Platform.Login.LoginSettings loginSettings, bool debug) {
            if (loginSettings == null) {
                throw new System.ArgumentNullException("loginSettings");
            }
            // The version check runs before base initialization, so a server that fails it is
            // never connected. The major and minor parts are compared numerically against 24.2.
            if (IsVersionBelow(loginSettings.ServerProductInfo.ProductVersion, 24, 2)) {
                throw new CommunicationDRARIVELException("Server does not support /bookmarks RestAPI");
            }
            base.Initialize(loginSettings, debug);
        }
        
        /// <summary>
        /// Close when done using this client (optional).
        /// </summary>
        public void Close() {
            Dispose();
        }

/// <summary>
        /// <para>This method allow user to get bookmark details from VMS.</para>
        /// </summary>
        /// <param name="bookmarkId">
        /// <para>The id for the bookmark.</para>
        /// </param>
        /// <returns>
        /// <para>Bookmark data model.</para>
        /// </returns>
        public VideoOS.Platform.Proxy.BookmarkApi.BookmarkDataModel BookmarkGet(System.Guid bookmarkId) {
            // The Guid is formatted in the default "D" form with hyphens, which gives the path
            // bookmarks/xxxxxxxx-xxxx-....
            string requestPath = string.Format(System.Globalization.CultureInfo.InvariantCulture, "bookmarks/{0}", bookmarkId);
            string response = GetRequestWithRetry(requestPath);
            // A null response is returned as null instead of throwing, so a missing bookmark and a
            // failed request may both show up as null here.
            if (response == null) {
                return null;
            }
            VideoOS.Platform.JsonHandling.JsonObject json = new VideoOS.Platform.JsonHandling.JsonObject(response);
            // GET reads the payload from "data", whereas the POST responses use "result" and
            // "array".
            return JsonToBookmarkDataModel(json.GetChild("data"));
        }
        
        /// <summary>
        /// <para>This method allow the user to update an existing bookmark, identified
        /// with bookmarkId.</para>
        /// <para>
        /// The user can change timeBegin, timeTriggered, timeEnd, reference,
        /// header, and description.</para>
        /// <para>Only supply the items that shall be changed, and leave the rest
        /// as null.</para>
        /// </summary>
        /// <param name="bookmarkId">
        /// <para>The id for bookmark. This identifier is the internal id in the
        /// VMS</para>
        /// </param>
        /// <param name="timeBegin">
        /// <para>When bookmark starts. Can be null.</para>
        /// </param>
        /// <param name="timeTriggered">
        /// <para>Trigger time of the bookmark. Can be null.</para>
        /// </param>
        /// <param name="timeEnd">
        /// <para>When bookmark ends. Can be null.</para>
        /// </param>
        /// <param name="reference">
        /// <para>User defined reference used as identifier. Can be null.</para>
        /// </param>
        /// <param name="header">
        /// <para>A short text field that shows the content in the bookmark. Can be
        /// null.</para>
        /// </param>
        /// <param name="description">
        /// <para>A description text for the bookmark. Can be null.</para>
        /// </param>
        public void BookmarkUpdate(System.Guid bookmarkId, System.Nullable<System.DateTime> timeBegin, System.Nullable<System.DateTime> timeTriggered, System.Nullable<System.DateTime> timeEnd, string reference, string header, string description) {
            // This is a partial update. Absent times are left out of the body, but header,
            // description and reference are always appended, even when null. What the server does
            // with a null string key depends on JsonBuilder and the server, not on this method.
            VideoOS.Platform.JsonHandling.JsonBuilder builder = new VideoOS.Platform.JsonHandling.JsonBuilder(false);
            if (timeBegin.HasValue) {
                // The round-trip "o" format keeps the DateTime kind. A Utc value ends in "Z", a
                // Local value carries an offset, and an Unspecified value has no zone marker at
                // all.
                builder.AppendKeyString("timeBegin", timeBegin.Value.ToString("o", System.Globalization.CultureInfo.InvariantCulture));
            }
            if (timeTriggered.HasValue) {
                builder.AppendKeyString("timeTriggered", timeTriggered.Value.ToString("o", System.Globalization.CultureInfo.InvariantCulture));
            }
            if (timeEnd.HasValue) {
                builder.AppendKeyString("timeEnd", timeEnd.Value.ToString("o", System.Globalization.CultureInfo.InvariantCulture));
            }
            // Unlike the times, these strings have no null guard, so a caller cannot leave them
            // out of the PATCH body.
            builder.AppendKeyString("header", header);
            builder.AppendKeyString("description", description);
            builder.AppendKeyString("reference", reference);
            string body = builder.ToJson();
            string requestPath = string.Format(System.Globalization.CultureInfo.InvariantCulture, "bookmarks/{0}", bookmarkId);
            // The PATCH result is ignored, so this method reports nothing back. Failures only
            // surface if the retry helper throws.
            PatchRequestWithRetry(requestPath, body);
        }
        
        /// <summary>
        /// <para>This method allows the user to create a new bookmark in the
        /// VMS.</para>
        /// <para>The user can configure timeBegin, timeTriggered, timeEnd,
        /// reference, header, and description.</para>
        /// <para>Only timeTriggered and deviceId must be supplied. All the other
        /// parameters are optional and can be null.</para>
        /// </summary>
        /// <param name="deviceId">
        /// <para>This is the id for bookmarked device. This identifier is the
        /// internal id in the VMS</para>
        /// </param>
        /// <param name="timeBegin">
        /// <para>When bookmark starts. Can be null.</para>
        /// </param>
        /// <param name="timeTriggered">
        /// <para>When the user action occurs that create the bookmark.</para>
        /// </param>
        /// <param name="timeEnd">
        /// <para>When bookmark ends. Can be null.</para>
        /// </param>
        /// <param name="reference">
        /// <para>User defined reference string to identify bookmark. Can be
        /// null.</para>
        /// </param>
        /// <param name="header">
        /// <para>A short text field that shows the content in the bookmark. Can be
        /// null.</para>
        /// </param>
        /// <param name="description">
        /// <para>A description text for the bookmark. Can be null.</para>
        /// </param>
        /// <returns>
        /// <para>Bookmark data model.</para>
        /// </returns>
        public VideoOS.Platform.Proxy.BookmarkApi.BookmarkDataModel BookmarkCreate(System.Guid deviceId, System.Nullable<System.DateTime> timeBegin, System.DateTime timeTriggered, System.Nullable<System.DateTime> timeEnd, string reference, string header, string description) {
            // The device is always tagged as "cameras", so create only targets camera bookmarks
            // even though search accepts other resource types.
            VideoOS.Platform.JsonHandling.JsonBuilder devicePath = new VideoOS.Platform.JsonHandling.JsonBuilder(false);
            devicePath.AppendKeyString("type", "cameras");
            devicePath.AppendKeyString("id", deviceId.ToString());
            VideoOS.Platform.JsonHandling.JsonBuilder builder = new VideoOS.Platform.JsonHandling.JsonBuilder(false);
            // devicePath is added as a nested JSON object, not as a quoted string, so the server
            // receives {"devicePath":{"type":"cameras","id":"..."}}.
            builder.AppendElement("devicePath", devicePath.ToJson());
            if (timeBegin.HasValue) {
                builder.AppendKeyString("timeBegin", timeBegin.Value.ToString("o", System.Globalization.CultureInfo.InvariantCulture));
            }
            // timeTriggered is required and is always sent. The other two times are sent only when
            // they have a value.
            builder.AppendKeyString("timeTriggered", timeTriggered.ToString("o", System.Globalization.CultureInfo.InvariantCulture));
            if (timeEnd.HasValue) {
                builder.AppendKeyString("timeEnd", timeEnd.Value.ToString("o", System.Globalization.CultureInfo.InvariantCulture));
            }
            builder.AppendKeyString("header", header);
            builder.AppendKeyString("description", description);
            builder.AppendKeyString("reference", reference);
            System.ValueTuple<string, int> result = PostRequestWithRetry("bookmarks", builder.ToJson());
            string response = result.Item1;
            // httpStatus is a shared instance field written by every POST, so concurrent calls on
            // one client can overwrite each other's status between this line and the check below.
            httpStatus = result.Item2;
            // A null response returns null without throwing, so callers must handle null as well
            // as the exception path. In that case httpStatus still holds whatever the retry helper
            // reported.
            if (response == null) {
                return null;
            }
            VideoOS.Platform.JsonHandling.JsonObject json = VideoOS.Platform.JsonHandling.JsonObject.Parse(response);
            if (json != null) {
                VideoOS.Platform.JsonHandling.JsonObject created = json.GetChild("result");
                // Success needs both status 201 and a "result" child. A 200 response, or a 201
                // response without "result", falls through to the exception below even when a body
                // was returned.
                if (httpStatus == 201 && created != null) {
                    return JsonToBookmarkDataModel(created);
                }
            }
            // Reached for any non-201 status, for a missing "result" child, or when Parse returned
            // null. The message reports only the status code.
            throw new DRARIVELException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Bookmark: Unexpected HTTP status code: {0}", httpStatus));
        }
        
        /// <summary>
        /// <para>Search for bookmarks that meet a given criteria.</para>
        /// <para>This method will return an array of bookmark data models based on
        /// the setting that is provided.</para>
        /// </summary>
        /// <param name="time">
        /// <para>Search start time.</para>
        /// </param>
        /// <param name="timeLimit">
        /// <para>How long (max) time interval to search.</para>
        /// </param>
        /// <param name="countLimit">
        /// <para>Max number of bookmarks to get.</para>
        /// </param>
        /// <param name="resourceTypes">
        /// <para>An array of resource types to search
        /// ("Cameras", "Microphones",
        /// "Speakers", "Metadata", "Outputs",
        /// "InputEvents").</para>
        /// <para>Default if null: all resource types.</para>
        /// </param>
        /// <param name="deviceIds">
        /// <para>Optional array of resource ids. Guid type. Only bookmarks with
        /// that matches these ids will be returned.</para>
        /// <para>Default if null: all devices.</para>
        /// </param>
        /// <param name="users">
        /// <para>Optional array of user names. Only bookmarks with the same
        /// username will be returned. Default if null: all users.</para>
        /// </param>
        /// <param name="searchString">
        /// <para>String to search when filtering on search strings (e.g.
        /// searchHeader, searchDescription)</para>
        /// </param>
        /// <param name="searchHeader">
        /// <para>Enable filtering of bookmarks using searchString matching text in
        /// the bookmark's header.</para>
        /// </param>
        /// <param name="searchDescription">
        /// <para>Enable filtering of bookmarks using searchString matching text in
        /// the bookmark's description.</para>
        /// </param>
        /// <param name="searchReference">
        /// <para>Enable filtering of bookmarks using searchString matching text in
        /// the bookmark's reference tag.</para>
        /// </param>
        /// <param name="searchUser">
        /// <para>Enable filtering of bookmarks using searchString matching text in
        /// the bookmark's user field.</para>
        /// </param>
        /// <param name="headerContains">
        /// <para>Text filter on the bookmark's header text.</para>
        /// </param>
        /// <param name="descriptionContains">
        /// <para>Text filter on the bookmark's description text.</para>
        /// </param>
        /// <returns>
        /// <para>If successful, an array of BookmarkDataModel will be
        /// returned.</para>
        /// <para>If bookmarks are found, array elements will be populated.</para>
        /// <para>If no bookmarks are found, the array is empty -- zero items.</para>
        /// </returns>
        public VideoOS.Platform.Proxy.BookmarkApi.BookmarkDataModel[] BookmarkSearchTime(System.DateTime time, System.TimeSpan timeLimit, int countLimit, string[] resourceTypes, System.Guid[] deviceIds, string[] users, string searchString, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerContains, string descriptionContains) {
            return BookmarkSearchInternal("searchTime", time, null, timeLimit, countLimit, resourceTypes, deviceIds, users, searchString, searchHeader, searchDescription, searchReference, searchUser, headerContains, descriptionContains);
        }
        
        /// <summary>
        /// <para>Search for bookmarks using a given bookmark as starting point.
        /// </para>
        /// <para>This method will return an array of bookmark data models based on
        /// the setting that is provided.</para>
        /// </summary>
        /// <param name="fromBookmarkId">
        /// <para>Bookmark id of bookmark to be used as starting point.</para>
        /// </param>
        /// <param name="timeLimit">
        /// <para>How long (max) time interval to search.</para>
        /// </param>
        /// <param name="countLimit">
        /// <para>Max number of bookmarks to get.</para>
        /// </param>
        /// <param name="resourceTypes">
        /// <para>An array of resource types to search
        /// ("Cameras", "Microphones",
        /// "Speakers", "Metadata", "Outputs",
        /// "InputEvents").</para>
        /// <para>Default if null: all resource types.</para>
        /// </param>
        /// <param name="deviceIds">
        /// <para>Optional array of devices ids. Guid type. Only bookmarks with that
        /// matches these device ids will be returned. Default if null: all
        /// devices.</para>
        /// </param>
        /// <param name="users">
        /// <para>Optional array of user names. Only bookmarks with the same
        /// username will be returned. Default if null: all users.</para>
        /// </param>
        /// <param name="searchString">
        /// <para>String to search when filtering on search strings (e.g.
        /// searchHeader, searchDescription)</para>
        /// </param>
        /// <param name="searchHeader">
        /// <para>Enable filtering of bookmarks using searchString matching text in
        /// the bookmark's header.</para>
        /// </param>
        /// <param name="searchDescription">
        /// <para>Enable filtering of bookmarks using searchString matching text in
        /// the bookmark's description.</para>
        /// </param>
        /// <param name="searchReference">
        /// <para>Enable filtering of bookmarks using searchString matching text in
        /// the bookmark's reference tag.</para>
        /// </param>
        /// <param name="searchUser">
        /// <para>Enable filtering of bookmarks using searchString matching text in
        /// the bookmark's user field.</para>
        /// </param>
        /// <param name="headerContains">
        /// <para>Text filter on the bookmark's header text.</para>
        /// </param>
        /// <param name="descriptionContains">
        /// <para>Text filter on the bookmark's description text.</para>
        /// </param>
        /// <returns>
        /// <para>If successful, an array of BookmarkDataModel will be
        /// returned.</para>
        /// <para>If bookmarks are found, array elements will be populated.</para>
        /// <para>If no bookmarks are found, the array is empty -- zero items.</para>
        /// </returns>
        public VideoOS.Platform.Proxy.BookmarkApi.BookmarkDataModel[] BookmarkSearchFromBookmark(string fromBookmarkId, System.TimeSpan timeLimit, int countLimit, string[] resourceTypes, System.Guid[] deviceIds, string[] users, string searchString, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerContains, string descriptionContains) {
            return BookmarkSearchInternal("searchFromBookmark", null, fromBookmarkId, timeLimit, countLimit, resourceTypes, deviceIds, users, searchString, searchHeader, searchDescription, searchReference, searchUser, headerContains, descriptionContains);
        }
        
        /// <summary>
        /// <para>This method requests a new bookmark reference from the VMS.</para>
        /// </summary>
        /// <param name="deviceId">
        /// <para>Id for the device that is relevant for bookmark. This identifier
        /// is the internal id in the VMS.</para>
        /// </param>
        /// <param name="live">
        /// <para>Passed to the server as the live flag of the request.</para>
        /// </param>
        /// <returns>
        /// <para>NewBookmarkReferenceDataModel</para>
        /// </returns>
        public VideoOS.Platform.Proxy.BookmarkApi.NewBookmarkReferenceDataModel BookmarkGetNewReference(System.Guid deviceId, bool live) {
            VideoOS.Platform.JsonHandling.JsonBuilder devicePath = new VideoOS.Platform.JsonHandling.JsonBuilder(false);
            devicePath.AppendKeyString("type", "cameras");
            devicePath.AppendKeyString("id", deviceId.ToString());
            VideoOS.Platform.JsonHandling.JsonBuilder builder = new VideoOS.Platform.JsonHandling.JsonBuilder(false);
            // AppendKeyValue writes the text as a raw JSON literal, so live goes out as a boolean
            // true or false, not as a string.
            builder.AppendKeyValue("live", live ? "true" : "false");
            builder.AppendElement("devicePath", devicePath.ToJson());
            // This uses the same bookmarks endpoint as create, with a task query, and expects the
            // same 201 with a "result" child.
            System.ValueTuple<string, int> result = PostRequestWithRetry("bookmarks?task=newReference", builder.ToJson());
            string response = result.Item1;
            httpStatus = result.Item2;
            if (response == null) {
                return null;
            }
            VideoOS.Platform.JsonHandling.JsonObject json = VideoOS.Platform.JsonHandling.JsonObject.Parse(response);
            if (json != null) {
                VideoOS.Platform.JsonHandling.JsonObject created = json.GetChild("result");
                if (httpStatus == 201 && created != null) {
                    // The time is returned as the server's string without parsing, unlike
                    // JsonToBookmarkDataModel, which converts times to DateTime.
                    return new NewBookmarkReferenceDataModel() {
                        reference = created.GetString("reference"),
                        time = created.GetString("time")
                    };
                }
            }
            throw new DRARIVELException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Bookmark: Unexpected HTTP status code: {0}", httpStatus));
        }
        
        /// <summary>
        /// <para>Delete an existing bookmark.</para>
        /// </summary>
        /// <param name="bookmarkId">
        /// <para>Id for the bookmark that shall be removed.</para>
        /// </param>
        public void BookmarkDelete(System.Guid bookmarkId) {
            string requestPath = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}/{1}", "bookmarks", bookmarkId);
            DeleteRequestWithRetry(requestPath);
        }

        private VideoOS.Platform.Proxy.BookmarkApi.BookmarkDataModel[] BookmarkSearchInternal(string searchTask, System.Nullable<System.DateTime> time, string fromBookmarkId, System.TimeSpan timeLimit, int countLimit, string[] resourceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerContains, string descriptionContains) {
            VideoOS.Platform.JsonHandling.JsonBuilder builder = new VideoOS.Platform.JsonHandling.JsonBuilder(false);
            // The two public search methods each pass exactly one of time or fromBookmarkId, so
            // normally only one of these two keys appears. A null or empty bookmark id sends
            // neither key.
            if (!string.IsNullOrEmpty(fromBookmarkId)) {
                builder.AppendKeyString("fromBookmarkId", fromBookmarkId);
            }
            if (time.HasValue) {
                builder.AppendKeyString("time", time.Value.ToString("o", System.Globalization.CultureInfo.InvariantCulture));
            }
            // Null and empty filter arrays are treated alike and leave the key out, which the
            // public docs describe as "all devices". Every id is sent with the type "cameras",
            // whatever the actual device kind is.
            if (optDeviceIds != null && optDeviceIds.Length > 0) {
                VideoOS.Platform.JsonHandling.JsonBuilder devicePaths = new VideoOS.Platform.JsonHandling.JsonBuilder(true);
                foreach (System.Guid deviceId in optDeviceIds) {
                    VideoOS.Platform.JsonHandling.JsonBuilder devicePath = new VideoOS.Platform.JsonHandling.JsonBuilder(false);
                    devicePath.AppendKeyString("type", "cameras");
                    devicePath.AppendKeyString("id", deviceId.ToString());
                    devicePaths.AppendElement(devicePath.ToJson());
                }
                builder.AppendElement("devicePaths", devicePaths.ToJson());
            }
            // Resource type strings are passed through without validation. The allowed names are
            // listed in the public method docs.
            if (resourceTypes != null && resourceTypes.Length > 0) {
                VideoOS.Platform.JsonHandling.JsonBuilder types = new VideoOS.Platform.JsonHandling.JsonBuilder(true);
                foreach (string resourceType in resourceTypes) {
                    types.AppendString(resourceType);
                }
                builder.AppendKeyValue("resourceTypes", types.ToJson());
            }
            // TimeSpan.ToString() gives the constant "c" format, for example 1 day 2 hours is
            // "1.02:00:00". That format does not depend on culture, so no provider is needed.
            builder.AppendKeyString("timeLimit", timeLimit.ToString());
            // countLimit is sent as a raw JSON number with no range check, so zero or negative
            // values go to the server unchanged.
            builder.AppendKeyValue("countLimit", countLimit.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (optUsers != null && optUsers.Length > 0) {
                VideoOS.Platform.JsonHandling.JsonBuilder users = new VideoOS.Platform.JsonHandling.JsonBuilder(true);
                foreach (string user in optUsers) {
                    users.AppendString(user);
                }
                builder.AppendKeyValue("users", users.ToJson());
            }
            if (!string.IsNullOrEmpty(headerContains)) {
                builder.AppendKeyString("headerContains", headerContains);
            }
            if (!string.IsNullOrEmpty(descriptionContains)) {
                builder.AppendKeyString("descriptionContains", descriptionContains);
            }
            // The public parameter searchString is sent under the key "searchText".
            if (!string.IsNullOrEmpty(optSearchStr)) {
                builder.AppendKeyString("searchText", optSearchStr);
            }
            // The boolean flags are sent only when true. false and absent are therefore
            // indistinguishable on the wire.
            if (searchUser) {
                builder.AppendKeyValue("searchUser", "true");
            }
            if (searchHeader) {
                builder.AppendKeyValue("searchHeader", "true");
            }
            if (searchDescription) {
                builder.AppendKeyValue("searchDescription", "true");
            }
            if (searchReference) {
                builder.AppendKeyValue("searchReference", "true");
            }
            // searchTask becomes a query parameter, and only the two public wrappers supply it,
            // with "searchTime" or "searchFromBookmark".
            System.ValueTuple<string, int> result = PostRequestWithRetry("bookmarks?task=" + searchTask, builder.ToJson());
            string response = result.Item1;
            httpStatus = result.Item2;
            if (response == null) {
                return null;
            }
            VideoOS.Platform.JsonHandling.JsonObject json = VideoOS.Platform.JsonHandling.JsonObject.Parse(response);
            if (json != null) {
                VideoOS.Platform.JsonHandling.JsonObject found = json.GetChild("array");
                // Search treats only 200 as success and reads "array", while create and
                // new-reference expect 201 and "result". Keep these pairs in step with the
                // server's responses.
                if (httpStatus == 200 && found != null) {
                    System.Collections.Generic.List<BookmarkDataModel> bookmarks = new System.Collections.Generic.List<BookmarkDataModel>();
                    // The result order follows the server's array order. An empty array yields a
                    // zero-length result, never null.
                    foreach (VideoOS.Platform.JsonHandling.JsonObject item in found.GetChildren()) {
                        bookmarks.Add(JsonToBookmarkDataModel(item));
                    }
                    return bookmarks.ToArray();
                }
            }
            throw new DRARIVELException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Bookmark: Unexpected HTTP status code: {0}", httpStatus));
        }

        /// <summary>
        /// This assumes that relations.self.id, devicePath.id and all three times are present. A
        /// missing child makes GetChild return something this code dereferences without a check,
        /// and the Guid constructor throws on a malformed id.
        /// </summary>
        private static VideoOS.Platform.Proxy.BookmarkApi.BookmarkDataModel JsonToBookmarkDataModel(VideoOS.Platform.JsonHandling.JsonObject json) {
            string bookmarkId = json.GetChild("relations").GetChild("self").GetString("id");
            string deviceId = json.GetChild("devicePath").GetString("id");
            System.IFormatProvider invariant = System.Globalization.CultureInfo.InvariantCulture;
            return new BookmarkDataModel() {
                reference = json.GetString("reference"),
                timeBegin = System.DateTime.Parse(json.GetDateTime("timeBegin"), invariant),
                timeTriggered = System.DateTime.Parse(json.GetDateTime("timeTriggered"), invariant),
                timeEnd = System.DateTime.Parse(json.GetDateTime("timeEnd"), invariant),
                header = json.GetString("header"),
                description = json.GetString("description"),
                devicePath = new PathDataModel() { id = new System.Guid(deviceId), type = "cameras" },
                user = json.GetString("user"),
                relations = new RelationsDataModel() {
                    self = new PathDataModel() { id = new System.Guid(bookmarkId), type = "bookmarks" }
                }
            };
        }
        }

    /// <summary>
    /// Times are nullable here, but JsonToBookmarkDataModel always fills them or throws, so null
    /// only appears in instances built by callers.
    /// </summary>
    public class BookmarkDataModel {
        public string description { get; set; }
        public System.Nullable<System.DateTime> timeBegin { get; set; }
        public System.Nullable<System.DateTime> timeEnd { get; set; }
        public System.Nullable<System.DateTime> timeTriggered { get; set; }
        public string header { get; set; }
        public string reference { get; set; }
        public string user { get; set; }
        public PathDataModel devicePath { get; set; }
        public RelationsDataModel relations { get; set; }
    }

    public class PatchBookmarkDataModel {
        public string description { get; set; }
        public System.Nullable<System.DateTime> timeBegin { get; set; }
        public System.Nullable<System.DateTime> timeEnd { get; set; }
        public System.Nullable<System.DateTime> timeTriggered { get; set; }
        public string header { get; set; }
        public string reference { get; set; }
    }

    public class PathDataModel {
        public string type { get; set; }
        public System.Guid id { get; set; }
    }

    public class RelationsDataModel {
        public PathDataModel self { get; set; }
    }

    public class NewBookmarkReferenceDataModel {
        public string reference { get; set; }
        public string time { get; set; }
    }
    #pragma warning restore 1591
}

namespace VideoOS.Platform.Messaging {
    
    
    public class IsDirectInputHIDHandledByPlugInRequestData {
        
        

            /// <summary>
            /// The instance id
            /// </summary>
            public System.Guid InstanceId { get; set; }

            /// <summary>
            /// The instance name
            /// </summary>
            public string InstanceName { get; set; }

            /// <summary>
            /// The product guid
            /// </summary>
            public System.Guid ProductGuid { get; set; }

            /// <summary>
            /// The vendor id
            /// </summary>
            public int VendorId { get; set; }

            /// <summary>
            /// The product id
            /// </summary>
            public int ProductId { get; set; }
        }
}

namespace VideoOS.Platform.EventsData {
    
    
    /// <summary>
    /// Data for EventType.UserDefinedEvent events
    /// </summary>
    public class UserDefinedEventData {
        /// <summary>
        /// Holds non-group resource paths. The parameterless constructor sets both lists to empty,
        /// and the JSON constructor replaces them, so neither list is null after construction.
        /// </summary>
        public System.Collections.Generic.List<ResourcePath> RelatedDevices { get; set; }
            /// <summary>
            /// List of related device groups paths
            /// </summary>
            public System.Collections.Generic.List<ResourcePath> RelatedDeviceGroups { get; set; }
            /// <summary>
            /// Construct a new UserDefinedEventData object with empty lists of devices and device groups
            /// </summary>
            public UserDefinedEventData() {
                RelatedDevices = new System.Collections.Generic.List<ResourcePath>();
                RelatedDeviceGroups = new System.Collections.Generic.List<ResourcePath>();
            }
            /// <summary>
            /// Append a resource path to either RelatedDevices or RelatedDeviceGroups
            /// </summary>
            /// <param name="path">The resource path (or device group path) that shall be added</param>
        public void Add(ResourcePath path) {
            if (path == null) {
                throw new System.ArgumentNullException("path");
            }
            // Routing relies only on the "Groups" suffix, compared without regard to case. A path
            // with a null Type throws here, and a path such as "Unknown/..." always lands in
            // RelatedDevices.
            if (path.Type.EndsWith("Groups", System.StringComparison.InvariantCultureIgnoreCase)) {
                RelatedDeviceGroups.Add(path);
            } else {
                RelatedDevices.Add(path);
            }
        }

        /// <summary>
        /// Construct a new UserDefinedEventData object based on input data. Input data must be JSON, either with a
        /// "related" list or with a "targetDevices" value holding the legacy XML format.
        /// </summary>
        /// <param name="data">Data source in JSON format</param>
        public UserDefinedEventData(System.String data)
        {
            // Accepts JSON whose first property is either "targetDevices" (legacy XML held in a
            // string) or "related" (an array of type/id objects). Any other first key is rejected.
            try {
                VideoOS.Platform.JsonHandling.JsonObject json = new VideoOS.Platform.JsonHandling.JsonObject(data);
                string firstName = System.Linq.Enumerable.FirstOrDefault(json.GetPropertyNames());
                // Only the first property name picks the format. A payload that holds "related"
                // after some other key is rejected as invalid rather than searched for.
                if (string.Equals(firstName, "targetDevices", System.StringComparison.OrdinalIgnoreCase)) {
                    // The legacy payload is a JSON string property whose value is XML text. It is
                    // parsed a second time here, so malformed XML surfaces as an XML exception and
                    // is not turned into ArgumentException by the catch below.
                    System.Xml.Linq.XElement targetDevices = System.Xml.Linq.XElement.Parse(json.GetString("targetDevices"));
                    // Descendants matches at any depth, so deviceId elements are collected whether
                    // or not they sit under deviceIds. Legacy XML carries no resource type, so
                    // every path gets the type "Unknown".
                    RelatedDevices = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(targetDevices.Descendants("deviceId"),
                        element => new ResourcePath("Unknown", System.Guid.Parse(element.Value))));
                    RelatedDeviceGroups = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(targetDevices.Descendants("deviceGroupId"),
                        element => new ResourcePath("Unknown", System.Guid.Parse(element.Value))));
                } else if (string.Equals(firstName, "related", System.StringComparison.OrdinalIgnoreCase)) {
                    RelatedDevices = new System.Collections.Generic.List<ResourcePath>();
                    RelatedDeviceGroups = new System.Collections.Generic.List<ResourcePath>();
                    foreach (VideoOS.Platform.JsonHandling.JsonObject related in json.GetChild("related").GetChildren()) {
                        string type = related.GetString("type");
                        System.Guid id;
                        if (!System.Guid.TryParse(related.GetString("id"), out id)) {
                            throw new System.ArgumentException("Data is not valid JSON - id is not a valid Guid");
                        }
                        // Only these six device types go to RelatedDevices, compared without
                        // regard to case. The type text is kept as received, so "Cameras" stays
                        // "Cameras".
                        if (type.Equals("cameras", System.StringComparison.OrdinalIgnoreCase)
                            || type.Equals("microphones", System.StringComparison.OrdinalIgnoreCase)
                            || type.Equals("speakers", System.StringComparison.OrdinalIgnoreCase)
                            || type.Equals("metadata", System.StringComparison.OrdinalIgnoreCase)
                            || type.Equals("outputs", System.StringComparison.OrdinalIgnoreCase)
                            || type.Equals("inputEvents", System.StringComparison.OrdinalIgnoreCase)) {
                            RelatedDevices.Add(new ResourcePath(type, id));
                        } else if (type.EndsWith("Groups", System.StringComparison.InvariantCultureIgnoreCase)) {
                            RelatedDeviceGroups.Add(new ResourcePath(type, id));
                        } else {
                            throw new System.ArgumentException("Unknown related type: " + type);
                        }
                    }
                } else {
                    // This also covers empty JSON objects, because FirstOrDefault then yields
                    // null.
                    throw new System.ArgumentException("Data is not valid XML or JSON");
                }
            } catch (VideoOS.Platform.JsonHandling.TokenException ex) {
                throw new System.ArgumentException("Data is not valid JSON", ex);
            }
        }
        /// <summary>
        /// Get JSON string with the related devices and device groups as a "related" list of type/id objects
        /// </summary>
        /// <returns>A JSON string representing the data</returns>
        public string ToJson()
        {
            System.Text.StringBuilder json = new System.Text.StringBuilder();
            json.Append("{ \"related\": [");
            bool first = true;
            // Devices are always written before groups, so a round trip through ToJson and the
            // JSON constructor keeps both lists but not any interleaving the caller used with Add.
            foreach (ResourcePath device in RelatedDevices) {
                // The first flag suppresses the separator before the first element across both
                // loops. With two devices and one group the output is "{ \"related\": [d1,d2,g1]
                // }", and with both lists empty it is "{ \"related\": [] }".
                if (!first) {
                    json.Append(',');
                }
                // ToObjectString inserts Type without escaping, so the output is valid JSON only
                // while Type contains no quote or backslash.
                json.Append(device.ToObjectString());
                first = false;
            }
            foreach (ResourcePath deviceGroup in RelatedDeviceGroups) {
                if (!first) {
                    json.Append(',');
                }
                json.Append(deviceGroup.ToObjectString());
                first = false;
            }
            json.Append("] }");
            return json.ToString();
        }
        /// <summary>
        /// Output the data in the legacy XML format
        /// </summary>
        /// <returns>XML string representing the data in old format</returns>
        public string ToXmlString()
        {
            System.Text.StringBuilder xml = new System.Text.StringBuilder();
            xml.Append("<targetDevices>");
            // Empty lists omit their wrapper element entirely. With no devices and no groups the
            // result is just "<targetDevices></targetDevices>", which the legacy branch reads back
            // as two empty lists.
            if (RelatedDevices.Count > 0) {
                xml.Append("<deviceIds>");
                foreach (ResourcePath device in RelatedDevices) {
                    // Only the Guid is written, so the resource type is lost in the legacy format.
                    // Reading it back gives type "Unknown" for every entry.
                    xml.Append("<deviceId>" + device.Id.ToString() + "</deviceId>");
                }
                xml.Append("</deviceIds>");
            }
            if (RelatedDeviceGroups.Count > 0) {
                xml.Append("<deviceGroupIds>");
                foreach (ResourcePath deviceGroup in RelatedDeviceGroups) {
                    xml.Append("<deviceGroupId>" + deviceGroup.Id.ToString() + "</deviceGroupId>");
                }
                xml.Append("</deviceGroupIds>");
            }
            xml.Append("</targetDevices>");
            return xml.ToString();
        }
    }
    /// <summary>
    /// Helper class to store and translate resource paths
    /// </summary>
    public class ResourcePath
    {
        public string Type { get; set; }
            public System.Guid Id { get; set; }
            /// <summary>
            /// Default constructor creates an instance with Type set to "Unknown" and Id to Guid.Empty
            /// </summary>
            public ResourcePath() {
                Type = "Unknown";
                Id = System.Guid.Empty;
            }
            /// <summary>
            /// Constructor setting the Type and Id fields to the values defined by parameters
            /// </summary>
            /// <param name="type">Type of resource</param>
            /// <param name="id">Resource Id</param>
            public ResourcePath(string type, System.Guid id) {
                // Type must not be null, since Add and the parsers call string methods on it. An
                // empty string is accepted, and Id may be Guid.Empty.
                if (type == null) {
                    throw new System.ArgumentNullException("type");
                }
                Type = type;
                Id = id;
            }

            /// <summary>
            /// Constructor that takes a compact path as input (Type/Id) to populate fields
            /// </summary>
            /// <param name="compactPath">Path source string of format Type/Id</param>
            public ResourcePath(System.String compactPath)
            {
                // Split with StringSplitOptions.None keeps empty segments, so "cameras/" gives two
                // parts and then fails the Guid check, while "a/b/c" gives three parts and fails
                // the length check. A null compactPath throws NullReferenceException here rather
                // than ArgumentNullException.
                string[] parts = compactPath.Split(new[] { '/' }, System.StringSplitOptions.None);
                if (parts.Length != 2) {
                    throw new System.ArgumentException("Path is not valid, must be in format type/id", "compactPath");
                }
                // Type is assigned before the Id is validated, but the object is not usable when
                // the constructor throws, so the partial state is never observed.
                Type = parts[0];
                System.Guid id;
                if (!System.Guid.TryParse(parts[1], out id)) {
                    throw new System.ArgumentException("Id is not a valid Guid", "compactPath");
                }
                Id = id;
            }
            /// <summary>
            /// Return string with path on format type/id
            /// </summary>
            /// <returns>A string representing this object on path format</returns>
        public override string ToString() {
            // This produces the same type/id format the compact-path constructor accepts. Example:
            // "cameras/0f...". The Guid uses the default "D" format with hyphens.
            return $"{Type}/{Id}";
        }

        /// <summary>
        /// Return string of format { "type" : "&lt;Type&gt;", "id" : "&lt;Id&gt;" }
        /// </summary>
        /// <returns>A json string representing this object</returns>
        public string ToObjectString()
        {
            // The braces are doubled to escape them in the interpolated string. Id renders in "D"
            // format, for example { "type" : "cameras", "id" : "0f..." }.
            return $"{{ \"type\" : \"{Type}\", \"id\" : \"{Id}\" }}";
        }
    }
}

namespace VideoOS.Platform.ConfigurationItems {
    
    
    /// <summary>
    /// AccessControlGroup Configuration Item.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage()]
    public class AccessControlGroup : VideoOS.Platform.ConfigurationItems.IConfigurationItem {
        /// <summary>
        /// Construct with ConfigurationItem, only used internally.
        /// </summary>
        public AccessControlGroup(VideoOS.Platform.ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem accessControlGroup) : 
            base(serverId, accessControlGroup) {
        }
        /// <summary>
        /// Construct using known path, only used internally.
        /// </summary>
        public AccessControlGroup(VideoOS.Platform.ServerId serverId, string path) : 
            base(serverId, path) {
        }
        /// <summary>
        /// Construct using known item type and FQID, only used internally.
        /// </summary>
        public AccessControlGroup(VideoOS.Platform.FQID fqid) : 
            base(fqid) {
        }
        /// <summary>
        /// <para>Get the ACCESS CONTROL GROUP FOLDER from the Access Control Group.</para>
        /// </summary>
        public AccessControlGroupFolder AccessControlGroupFolder {
            get {
                // Returns the first child whose ItemType matches exactly, with a case-sensitive
                // comparison. A new wrapper is built on each access, so the getter gives a fresh
                // object every time and null when there is no such child.
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem child in Wrapper.Children()) {
                    if (child.ItemType == "AccessControlGroupFolder") {
                        return new AccessControlGroupFolder(this.ServerId, child);
                    }
                }
                return null;
                }
            }
            /// <summary>
            /// <para>Get the ACCESS CONTROL UNIT folder from the Access Control
            /// Group.</para>
            /// </summary>
            public AccessControlUnitFolder AccessControlUnitFolder {
                get {
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem child in Wrapper.Children()) {
                    if (child.ItemType == "AccessControlUnitFolder") {
                        return new AccessControlUnitFolder(this.ServerId, child);
                    }
                }
                return null;
                }
            }
            /// <summary>
            /// <para>Get the Id property value for the Access Control Group.</para>
            /// </summary>
            public string Id {
                get {
                return Wrapper.GetPropertyValue("Id");
                }
            }
            /// <summary>
            /// <para>Get the LastModified property value for the Access Control
            /// Group.</para>
            /// <para>This value indicates when a change was made to the data of the
            /// element.</para>
            /// <para>DateTime.MinValue is returned if the value cannot be parsed.</para>
            /// </summary>
            public System.DateTime LastModified {
                get {
                System.DateTime lastModified;
                // Parsing uses the current culture, so the same stored text can parse differently
                // on machines with other culture settings. Any failure yields DateTime.MinValue,
                // not an exception.
                if (System.DateTime.TryParse(Wrapper.GetPropertyValue("LastModified"), out lastModified)) {
                    return lastModified;
                }
                return System.DateTime.MinValue;
                }
            }
            /// <summary>
            /// <para>Change permissions on user for the Globals in the folder.</para>
            /// </summary>
            /// <remarks>
            /// <para>Internally use ExecuteMethod of IConfigurationItem</para>
            /// <para>Returns null if the method could not be called.</para>
            /// </remarks>
            /// <param name="userPath">
            /// This property holds the full path for the user to change the global
            /// permissions for.
            /// </param>
            /// <returns>
            /// <para>Task reference for monitoring the execution of this method.</para>
            /// </returns>
            public ServerTask ChangeSecurityPermissions(string userPath) {
                try {
                    // This is a two-step call. The first ExecuteMethod returns a method element
                    // whose properties are filled in, and the second runs it. Only
                    // ArgumentException is caught and turned into a logged null, so other
                    // exceptions reach the caller.
                    VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper method = Wrapper.ExecuteMethod("ChangeSecurityPermissions", null);
                    method.SetProperty("UserPath", userPath);
                    return new ServerTask(method.ExecuteMethod("ChangeSecurityPermissions", null));
                } catch (System.ArgumentException ex) {
                    EnvironmentManager.Instance.Log(false, "AccessControlGroup", "Unable to call method 'ChangeSecurityPermissions':" + ex.Message);
                }
                return null;
                }
                /// <summary>
                /// <para>Change permissions on user for the Globals in the folder.</para>
                /// </summary>
                /// <remarks>
                /// <para>Internally use ExecuteMethod of IConfigurationItem</para>
            /// <para>Returns null if the method could not be called.</para>
            /// </remarks>
            /// <returns>
            /// <para>ChangeSecurityPermissions element to access properties and perform
            /// the method.</para>
            /// </returns>
            public ChangeSecurityPermissionsServerTask ChangeSecurityPermissions() {
                try {
                    // This returns the method element without running it, so the caller sets
                    // properties and performs the method through the returned task object.
                    return new ChangeSecurityPermissionsServerTask(Wrapper.ExecuteMethod("ChangeSecurityPermissions", null));
                } catch (System.ArgumentException ex) {
                    EnvironmentManager.Instance.Log(false, "AccessControlGroup", "Unable to call method 'ChangeSecurityPermissions':" + ex.Message);
                }
                return null;
                }
        }
    
    /// <summary>
    /// AccessControlGroupFolder Configuration Item is a folder holding a collection of AccessControlGroups.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage()]
    public class AccessControlGroupFolder : IConfigurationItem {
        /// <summary>
        /// Construct with ConfigurationItem, only used internally.
        /// </summary>
        public AccessControlGroupFolder(VideoOS.Platform.ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem accessControlGroupFolder) : 
            base(serverId, accessControlGroupFolder) {
        }
        /// <summary>
        /// Construct using known path, only used internally.
        /// </summary>
        public AccessControlGroupFolder(VideoOS.Platform.ServerId serverId, string path) : 
            base(serverId, path) {
        }
        /// <summary>
        /// Construct using known item type and FQID, only used internally.
        /// </summary>
        public AccessControlGroupFolder(VideoOS.Platform.FQID fqid) : 
            base(fqid) {
        }
        /// <summary>
        /// <para>Construct to access the ACCESS CONTROL GROUP FOLDER folder of the
        /// system, or to add elements that did not exist before.</para>
        /// </summary>
        public AccessControlGroupFolder() : 
                base(VideoOS.Platform.EnvironmentManager.Instance.MasterSite.ServerId, "/AccessControlGroupFolder") {
        }
        /// <summary>
        /// <para>Get collection of AccessControlGroup children in the folder's children collection.</para>
        /// </summary>
        public System.Collections.Generic.ICollection<AccessControlGroup> AccessControlGroups {
            get {
                // The list is rebuilt from the server's children on every access, so changes to it
                // are not written back, and repeated reads repeat the query.
                System.Collections.Generic.List<AccessControlGroup> groups = new System.Collections.Generic.List<AccessControlGroup>();
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem child in Wrapper.Children()) {
                    if (child.ItemType == "AccessControlGroup") {
                        groups.Add(new AccessControlGroup(this.ServerId, child));
                    }
                }
                return groups;
                }
            }
            /// <summary>
            /// <para>Executes 'AddAccessControlGroup' to add new access control group.</para>
            /// </summary>
            /// <remarks>
            /// <para>Internally use ExecuteMethod of IConfigurationItem</para>
            /// <para>Returns null if the method could not be called.</para>
            /// </remarks>
            /// <param name="groupName">
            /// Sets new value of 'GroupName' property on the element used to call
            /// the method.
            /// </param>
            /// <param name="groupDescription">
            /// Sets new value of 'GroupDescription' property on the element used
            /// to call the method.
            /// </param>
            /// <returns>
            /// <para>Task reference for monitoring the execution of this method.</para>
            /// </returns>
            public ServerTask AddAccessControlGroup(string groupName, string groupDescription) {
                try {
                    // Property values are set on the returned method element, not on the folder
                    // itself, before the method is executed.
                    VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper method = Wrapper.ExecuteMethod("AddAccessControlGroup", null);
                    method.SetProperty("GroupName", groupName);
                    method.SetProperty("GroupDescription", groupDescription);
                    return new ServerTask(method.ExecuteMethod("AddAccessControlGroup", null));
                } catch (System.ArgumentException ex) {
                    EnvironmentManager.Instance.Log(false, "AccessControlGroupFolder", "Unable to call method 'AddAccessControlGroup':" + ex.Message);
                }
                return null;
                }
                /// <summary>
                /// <para>Executes 'AddAccessControlGroup' to add new access control group.</para>
                /// </summary>
                /// <remarks>
                /// <para>Internally use ExecuteMethod of IConfigurationItem</para>
            /// <para>Returns null if the method could not be called.</para>
            /// </remarks>
            /// <returns>
            /// <para>AddAccessControlGroup element to access properties and perform
            /// the method.</para>
            /// </returns>
            public AddAccessControlGroupServerTask AddAccessControlGroup() {
                try {
                    return new AddAccessControlGroupServerTask(Wrapper.ExecuteMethod("AddAccessControlGroup", null));
                } catch (System.ArgumentException ex) {
                    EnvironmentManager.Instance.Log(false, "AccessControlGroupFolder", "Unable to call method 'AddAccessControlGroup':" + ex.Message);
                }
                return null;
                }
                /// <summary>
                /// <para>Executes 'RemoveAccessControlGroup' to remove the access
                /// group.</para>
                /// </summary>
                /// <remarks>
                /// <para>Internally use ExecuteMethod of IConfigurationItem</para>
            /// <para>Returns null if the method could not be called.</para>
            /// </remarks>
            /// <param name="removeMembers">
            /// Sets new value of 'RemoveMembers' property on the element used to call
            /// the method.
            /// </param>
            /// <param name="itemSelection">
            /// Sets new value of 'ItemSelection' property on the element used to call
            /// the method.
            /// </param>
            /// <returns>
            /// <para>Task reference for monitoring the execution of this method.</para>
            /// </returns>
            public ServerTask RemoveAccessControlGroup(bool removeMembers, string itemSelection) {
                try {
                    VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper method = Wrapper.ExecuteMethod("RemoveAccessControlGroup", null);
                    // bool.ToString() gives "True" or "False" with a capital letter, which is the
                    // text the server receives.
                    method.SetProperty("RemoveMembers", removeMembers.ToString());
                    method.SetProperty("ItemSelection", itemSelection);
                    return new ServerTask(method.ExecuteMethod("RemoveAccessControlGroup", null));
                } catch (System.ArgumentException ex) {
                    EnvironmentManager.Instance.Log(false, "AccessControlGroupFolder", "Unable to call method 'RemoveAccessControlGroup':" + ex.Message);
                }
                return null;
                }
                /// <summary>
                /// <para>Executes 'RemoveAccessControlGroup' to remove the access
                /// group.</para>
                /// </summary>
                /// <remarks>
                /// <para>Internally use ExecuteMethod of IConfigurationItem</para>
            /// <para>Returns null if the method could not be called.</para>
            /// </remarks>
            /// <returns>
            /// <para>RemoveAccessControlGroup element to access properties and perform
            /// the method.</para>
            /// </returns>
            public RemoveAccessControlGroupServerTask RemoveAccessControlGroup() {
                try {
                    return new RemoveAccessControlGroupServerTask(Wrapper.ExecuteMethod("RemoveAccessControlGroup", null));
                } catch (System.ArgumentException ex) {
                    EnvironmentManager.Instance.Log(false, "AccessControlGroupFolder", "Unable to call method 'RemoveAccessControlGroup':" + ex.Message);
                }
                return null;
                }
        }
    
    /// <summary>
    /// Compressor Configuration Item
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage()]
    public class Compressor : VideoOS.Platform.ConfigurationItems.IConfigurationItem {
        /// <summary>
        /// Construct with ConfigurationItem, only used internally.
        /// </summary>
        public Compressor(VideoOS.Platform.ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem compressor) : 
            base(serverId, compressor) {
        }
        /// <summary>
        /// Construct using known path, only used internally.
        /// </summary>
        public Compressor(VideoOS.Platform.ServerId serverId, string path) : 
            base(serverId, path) {
        }
        /// <summary>
        /// Construct using known item type and FQID, only used internally.
        /// </summary>
        public Compressor(VideoOS.Platform.FQID fqid) : 
            base(fqid) {
        }
        /// <summary>
        /// <para>Get the 'LastModified' property value for the Compressor.</para>
        /// <para>This value may be valuable for detecting configuration change.</para>
        /// </summary>
        public System.DateTime LastModified {
            get {
                System.DateTime lastModified;
                if (System.DateTime.TryParse(Wrapper.GetPropertyValue("LastModified"), out lastModified)) {
                    return lastModified;
                }
                return System.DateTime.MinValue;
                }
            }
            /// <summary>
            /// <para>Get the 'AviGenerationHandler' property value for the
            /// Compressor.</para>
            /// </summary>
            public int AviGenerationHandler {
                get {
                return GetIntProperty("AviGenerationHandler");
                }
            }
            /// <summary>
            /// <para>Get the 'AviGenerationFlags' property value for the
            /// Compressor.</para>
            /// </summary>
            public int AviGenerationFlags {
                get {
                return GetIntProperty("AviGenerationFlags");
                }
            }
            /// <summary>
            /// <para>Get or set the 'AviGenerationQuality' property value for the
            /// Compressor.</para>
            /// </summary>
            /// <remarks>
            /// <para>Setting the value marks the item as changed.</para>
            /// </remarks>
            public int AviGenerationQuality {
                get {
                return GetIntProperty("AviGenerationQuality");
                }
                set {
                // Values are written with the invariant culture, and IsDirty is set so the change
                // is picked up when the item is saved. Writing through Wrapper without setting
                // IsDirty would not mark the item as changed.
                Wrapper.SetPropertyValue("AviGenerationQuality", value.ToString(System.Globalization.CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
            }
            /// <summary>
            /// <para>Get or set the 'AviGenerationKeyFrames' property value for the
            /// Compressor.</para>
            /// </summary>
            /// <remarks>
            /// <para>Setting the value marks the item as changed.</para>
            /// </remarks>
            public int AviGenerationKeyFrames {
                get {
                return GetIntProperty("AviGenerationKeyFrames");
                }
                set {
                Wrapper.SetPropertyValue("AviGenerationKeyFrames", value.ToString(System.Globalization.CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
            }
            /// <summary>
            /// <para>Get or set the 'AviGenerationDataRate' property value for the
            /// Compressor.</para>
            /// </summary>
            /// <remarks>
            /// <para>Setting the value marks the item as changed.</para>
            /// </remarks>
            public int AviGenerationDataRate {
                get {
                return GetIntProperty("AviGenerationDataRate");
                }
                set {
                Wrapper.SetPropertyValue("AviGenerationDataRate", value.ToString(System.Globalization.CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
            }
            /// <summary>
            /// <para>Get the 'AviGenerationConfigData' property value for the
            /// Compressor.</para>
            /// </summary>
            public string AviGenerationConfigData {
                get {
                return Wrapper.GetPropertyValue("AviGenerationConfigData");
                }
            }
            /// <summary>
            /// <para>Get or set the 'AviGenerationSelected' property value for the
            /// Compressor.</para>
            /// </summary>
            /// <remarks>
            /// <para>Setting the value marks the item as changed.</para>
            /// </remarks>
            public bool AviGenerationSelected {
                get {
                bool selected;
                if (bool.TryParse(Wrapper.GetPropertyValue("AviGenerationSelected"), out selected)) {
                    return selected;
                }
                return false;
                }
                set {
                // bool.ToString() writes "True" or "False". The getter reads it back with
                // bool.TryParse, which ignores case, and treats any unreadable value as false.
                Wrapper.SetPropertyValue("AviGenerationSelected", value.ToString());
                Wrapper.IsDirty = true;
            }
            }

            /// <summary>
            /// Reads an integer with the current culture and returns 0 for a missing or unparseable
            /// value, so callers cannot tell a stored 0 from a failed read.
            /// </summary>
            private int GetIntProperty(string propertyName) {
                int result;
                if (int.TryParse(Wrapper.GetPropertyValue(propertyName), out result)) {
                    return result;
                }
                return 0;
            }
        }
    
    /// <summary>
    /// CompressorFolder Configuration Item holds collection of Compressor configuration items.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage()]
    public class CompressorFolder : VideoOS.Platform.ConfigurationItems.IConfigurationItem {
        /// <summary>
        /// Construct with ConfigurationItem, only used internally.
        /// </summary>
        public CompressorFolder(VideoOS.Platform.ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem compressorFolder) : 
            base(serverId, compressorFolder) {
        }
        /// <summary>
        /// Construct using known path, only used internally.
        /// </summary>
        public CompressorFolder(VideoOS.Platform.ServerId serverId, string path) : 
            base(serverId, path) {
        }
        /// <summary>
        /// Construct using known item type and FQID, only used internally.
        /// </summary>
        public CompressorFolder(VideoOS.Platform.FQID fqid) : 
            base(fqid) {
        }
        /// <summary>
        /// <para>Construct to access the COMPRESSOR FOLDER of the system, or to
        /// add elements that did not exist before.</para>
        /// </summary>
        public CompressorFolder() : 
                base(VideoOS.Platform.EnvironmentManager.Instance.MasterSite.ServerId, "/CompressorFolder") {
        }
        /// <summary>
        /// <para>Get collection of Compressor children in the folder's children collection.</para>
        /// </summary>
        public System.Collections.Generic.ICollection<Compressor> Compressors {
            get {
                System.Collections.Generic.List<Compressor> compressors = new System.Collections.Generic.List<Compressor>();
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem child in Wrapper.Children()) {
                    // The ItemType match is exact and case-sensitive. Children of any other type
                    // are skipped, and an empty folder yields an empty list rather than null.
                    if (child.ItemType == "Compressor") {
                        compressors.Add(new Compressor(this.ServerId, child));
                    }
                }
                return compressors;
                }
            }
        }
}

#pragma warning restore
