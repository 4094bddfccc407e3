/*
 * Wraps each alarms REST endpoint as one typed async method on Client, and turns failed calls into
 * this namespace's ApiException. Every method does the same three things: it picks the HTTP verb,
 * builds the relative path (putting the Guid id into it where there is one), and hands the
 * inherited SendAsync the body or null, the cancellation token and any query parameters.
 * Initialize, called in the constructor, has to run before any of these calls. CreateApiException
 * is the override through which the base class builds the exception type declared at the end of
 * this file. The request and response types are the DTOs declared alongside this client.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.EventServer.Alarms.RestApi.Client
{
    /// <summary>
    /// The alarms REST API client (/rest/alarms/v1/ on the event server, rest/v1 on the API
    /// gateway): each call sends its verb, path and JSON body with the bearer token.
    /// </summary>
    public partial class Client : Communication.AlarmsRestApiClient.ClientWithBearerToken, IClient
    {
        /// <summary>
        /// Both arguments go to the inherited Initialize without any check. This constructor is the
        /// only place in the class that calls it, so every instance is set up before its first
        /// request.
        /// </summary>
        public Client(string baseUrl, HttpClient httpClient)
        {
            Initialize(baseUrl, httpClient);
        }

        /// <summary>
        /// Overrides the base factory so that errors from this client come out as the alarms
        /// ApiException below, with StatusCode and Response. The events client has its own
        /// ApiException of the same shape, so a catch block must name the type from the right
        /// namespace.
        /// </summary>
        protected override Exception CreateApiException(string message, int statusCode, string response, Exception innerException)
            => new ApiException(message, statusCode, response, innerException);

        /// <summary>
        /// Putting a Guid into a string uses its default hyphenated form. For example, id
        /// 3f2504e0-4f89-11d3-9a0c-0305e82c3301 gives the path
        /// alarms/3f2504e0-4f89-11d3-9a0c-0305e82c3301/authorizedRoles. A GET has no body, hence
        /// the null.
        /// </summary>
        public Task<GetAlarmAuthorizedRolesResponse> AlarmAuthorizedRoles_GetByIdAsync(Guid id, CancellationToken cancellationToken = default)
            => SendAsync<GetAlarmAuthorizedRolesResponse>(HttpMethod.Get, $"alarms/{id}/authorizedRoles", null, cancellationToken);

        /// <summary>
        /// Query parameters follow the token as name, value pairs. Here page and size stay null
        /// unless the caller pages, and the name strings must match the server's parameter names
        /// exactly.
        /// </summary>
        public Task<GetAlarmCategoriesResponse> AlarmCategories_GetAsync(int? page = null, int? size = null, CancellationToken cancellationToken = default)
            => SendAsync<GetAlarmCategoriesResponse>(HttpMethod.Get, "alarmCategories", null, cancellationToken, "page", page, "size", size);

        /// <summary>
        /// The DTO is the whole body. The answer's Data holds the category as an AlarmCategory,
        /// which, unlike the DTO, has an Id.
        /// </summary>
        public Task<PostAlarmCategoryResponse> AlarmCategories_PostAsync(PostAlarmCategoryDto body, CancellationToken cancellationToken = default)
            => SendAsync<PostAlarmCategoryResponse>(HttpMethod.Post, "alarmCategories", body, cancellationToken);

        /// <summary>
        /// Uses the inherited Patch value, not a member of HttpMethod. The same value serves every
        /// PATCH call in this class.
        /// </summary>
        public Task<PatchAlarmCategoryResponse> AlarmCategories_PatchByIdAsync(Guid id, PatchAlarmCategoryBody body, CancellationToken cancellationToken = default)
            => SendAsync<PatchAlarmCategoryResponse>(Patch, $"alarmCategories/{id}", body, cancellationToken);

        /// <summary>
        /// DeleteAlarmCategoryResponse declares no members, so the object it returns holds no data
        /// from the answer.
        /// </summary>
        public Task<DeleteAlarmCategoryResponse> AlarmCategories_DeleteByIdAsync(Guid id, CancellationToken cancellationToken = default)
            => SendAsync<DeleteAlarmCategoryResponse>(HttpMethod.Delete, $"alarmCategories/{id}", null, cancellationToken);

        public Task<GetAlarmCloseReasonsResponse> AlarmCloseReasons_GetAsync(CancellationToken cancellationToken = default)
            => SendAsync<GetAlarmCloseReasonsResponse>(HttpMethod.Get, "alarmCloseReasons", null, cancellationToken);

        /// <summary>
        /// Sends the whole AlarmCloseReasons object as the body, with Enabled, Reasons and
        /// ReasonsDetailed together. The answer's Data is of the same type.
        /// </summary>
        public Task<PutAlarmCloseReasonsResponse> AlarmCloseReasons_PutAsync(AlarmCloseReasons body, CancellationToken cancellationToken = default)
            => SendAsync<PutAlarmCloseReasonsResponse>(HttpMethod.Put, "alarmCloseReasons", body, cancellationToken);

        /// <summary>
        /// disabled is a bool? so it can stay unset. For example, page 0 and size 50 with disabled
        /// unset pass the pairs ("disabled", null), ("page", 0), ("size", 50).
        /// </summary>
        public Task<GetAlarmDefinitionsResponse> AlarmDefinitions_GetAllAsync(bool? disabled = null, int? page = null, int? size = null, CancellationToken cancellationToken = default)
            => SendAsync<GetAlarmDefinitionsResponse>(HttpMethod.Get, "alarmDefinitions", null, cancellationToken, "disabled", disabled, "page", page, "size", size);

        public Task<PostAlarmDefinitionResponse> AlarmDefinitions_PostAsync(AlarmDefinitionDto body, CancellationToken cancellationToken = default)
            => SendAsync<PostAlarmDefinitionResponse>(HttpMethod.Post, "alarmDefinitions", body, cancellationToken);

        public Task<GetAlarmDefinitionResponse> AlarmDefinitions_GetByIdAsync(Guid id, CancellationToken cancellationToken = default)
            => SendAsync<GetAlarmDefinitionResponse>(HttpMethod.Get, $"alarmDefinitions/{id}", null, cancellationToken);

        public Task<PutAlarmDefinitionResponse> AlarmDefinitions_PutByIdAsync(Guid id, AlarmDefinitionDto body, CancellationToken cancellationToken = default)
            => SendAsync<PutAlarmDefinitionResponse>(HttpMethod.Put, $"alarmDefinitions/{id}", body, cancellationToken);

        public Task<DeleteAlarmDefinitionResponse> AlarmDefinitions_DeleteByIdAsync(Guid id, CancellationToken cancellationToken = default)
            => SendAsync<DeleteAlarmDefinitionResponse>(HttpMethod.Delete, $"alarmDefinitions/{id}", null, cancellationToken);

        public Task<GetAlarmDisablesResponse> AlarmDisables_GetAsync(int? page = null, int? size = null, CancellationToken cancellationToken = default)
            => SendAsync<GetAlarmDisablesResponse>(HttpMethod.Get, "alarmDisables", null, cancellationToken, "page", page, "size", size);

        /// <summary>
        /// POST and the PUT below share PostPutAlarmDisableResponse and the SimpleAlarmDisable
        /// body. They differ only in verb and in the id in the path.
        /// </summary>
        public Task<PostPutAlarmDisableResponse> AlarmDisables_PostAsync(SimpleAlarmDisable body, CancellationToken cancellationToken = default)
            => SendAsync<PostPutAlarmDisableResponse>(HttpMethod.Post, "alarmDisables", body, cancellationToken);

        public Task<PostPutAlarmDisableResponse> AlarmDisables_PutByIdAsync(Guid id, SimpleAlarmDisable body, CancellationToken cancellationToken = default)
            => SendAsync<PostPutAlarmDisableResponse>(HttpMethod.Put, $"alarmDisables/{id}", body, cancellationToken);

        public Task<DeleteAlarmDisableResponse> AlarmDisables_DeleteByIdAsync(Guid id, CancellationToken cancellationToken = default)
            => SendAsync<DeleteAlarmDisableResponse>(HttpMethod.Delete, $"alarmDisables/{id}", null, cancellationToken);

        public Task<GetAlarmManagerColumnsResponse> AlarmManagerColumns_GetAsync(CancellationToken cancellationToken = default)
            => SendAsync<GetAlarmManagerColumnsResponse>(HttpMethod.Get, "alarmManagerColumns", null, cancellationToken);

        /// <summary>
        /// The column list goes out through the StringEnumConverter declared on
        /// AlarmManagerColumns, so each column is sent as its enum name.
        /// </summary>
        public Task<PutAlarmManagerColumnsResponse> AlarmManagerColumns_PutAsync(AlarmManagerColumns body, CancellationToken cancellationToken = default)
            => SendAsync<PutAlarmManagerColumnsResponse>(HttpMethod.Put, "alarmManagerColumns", body, cancellationToken);

        public Task<GetAlarmPrioritiesResponse> AlarmPriorities_GetAsync(int? page = null, int? size = null, CancellationToken cancellationToken = default)
            => SendAsync<GetAlarmPrioritiesResponse>(HttpMethod.Get, "alarmPriorities", null, cancellationToken, "page", page, "size", size);

        public Task<PostAlarmPriorityResponse> AlarmPriorities_PostAsync(PostAlarmPriorityDto body, CancellationToken cancellationToken = default)
            => SendAsync<PostAlarmPriorityResponse>(HttpMethod.Post, "alarmPriorities", body, cancellationToken);

        public Task<PatchAlarmPriorityResponse> AlarmPriorities_PatchByIdAsync(Guid id, PatchAlarmPriorityBody body, CancellationToken cancellationToken = default)
            => SendAsync<PatchAlarmPriorityResponse>(Patch, $"alarmPriorities/{id}", body, cancellationToken);

        public Task<DeleteAlarmPriorityResponse> AlarmPriorities_DeleteByIdAsync(Guid id, CancellationToken cancellationToken = default)
            => SendAsync<DeleteAlarmPriorityResponse>(HttpMethod.Delete, $"alarmPriorities/{id}", null, cancellationToken);

        /// <summary>
        /// include is passed through as a raw string, so its allowed values are whatever the server
        /// accepts.
        /// </summary>
        public Task<GetAlarmResponse> Alarms_GetByIdAsync(Guid id, string include = null, CancellationToken cancellationToken = default)
            => SendAsync<GetAlarmResponse>(HttpMethod.Get, $"alarms/{id}", null, cancellationToken, "include", include);

        /// <summary>
        /// PatchAlarmBody gives priority and state as Guid ids, while the Alarm in GetAlarmResponse
        /// holds them as full objects.
        /// </summary>
        public Task<PatchAlarmResponse> Alarms_PatchAsync(Guid id, PatchAlarmBody body, CancellationToken cancellationToken = default)
            => SendAsync<PatchAlarmResponse>(Patch, $"alarms/{id}", body, cancellationToken);

        public Task<PostAlarmResponse> Alarms_PostAsync(PostAlarmBody body, CancellationToken cancellationToken = default)
            => SendAsync<PostAlarmResponse>(HttpMethod.Post, "alarms", body, cancellationToken);

        /// <summary>
        /// C# names can't contain dots, so an underscore in a parameter name stands for a dot in
        /// its query name. For example, state_level 1 and page 2 give the pairs ("state.level", 1)
        /// and ("page", 2), and every other pair carries null. The arguments must stay in name,
        /// value order: one missing or swapped entry would shift every later name onto the wrong
        /// value.
        /// </summary>
        public Task<GetAlarmsResponse> Alarms_GetAsync(string orderBy = null, int? localId = null, string message = null, string assignedTo_displayName = null, string time = null, string lastUpdatedTime = null, int? state_level = null, string state_name = null, int? priority_level = null, string priority_name = null, int? category_level = null, string category_name = null, string source_name = null, string source_id = null, int? page = null, int? size = null, CancellationToken cancellationToken = default)
            => SendAsync<GetAlarmsResponse>(HttpMethod.Get, "alarms", null, cancellationToken, "orderBy", orderBy, "localId", localId, "message", message, "assignedTo.displayName", assignedTo_displayName, "time", time, "lastUpdatedTime", lastUpdatedTime, "state.level", state_level, "state.name", state_name, "priority.level", priority_level, "priority.name", priority_name, "category.level", category_level, "category.name", category_name, "source.name", source_name, "source.id", source_id, "page", page, "size", size);

        /// <summary>
        /// History and the snapshot calls below both sit under the alarm's own path. The two GETs
        /// page with page and size.
        /// </summary>
        public Task<GetAlarmHistoryResponse> Alarms_GetHistoryAsync(Guid id, int? page = null, int? size = null, CancellationToken cancellationToken = default)
            => SendAsync<GetAlarmHistoryResponse>(HttpMethod.Get, $"alarms/{id}/history", null, cancellationToken, "page", page, "size", size);

        public Task<GetAlarmSnapshotsResponse> Alarms_GetSnapshotsAsync(Guid id, int? page = null, int? size = null, CancellationToken cancellationToken = default)
            => SendAsync<GetAlarmSnapshotsResponse>(HttpMethod.Get, $"alarms/{id}/snapshots", null, cancellationToken, "page", page, "size", size);

        /// <summary>
        /// The snapshot is posted to the same alarms/{id}/snapshots path that the GET above reads,
        /// so the verb alone tells the two apart.
        /// </summary>
        public Task<PostAlarmSnapshotResponse> Alarms_PostSnapshotAsync(Guid id, PostAlarmSnapshotBody body, CancellationToken cancellationToken = default)
            => SendAsync<PostAlarmSnapshotResponse>(HttpMethod.Post, $"alarms/{id}/snapshots", body, cancellationToken);

        /// <summary>
        /// The path reads the session's alarms, alarmSessions/{id}/alarms, not the session record
        /// itself, and maxSize is its only query parameter.
        /// </summary>
        public Task<GetAlarmsSessionResponse> AlarmSessions_GetByIdAsync(Guid id, int? maxSize = null, CancellationToken cancellationToken = default)
            => SendAsync<GetAlarmsSessionResponse>(HttpMethod.Get, $"alarmSessions/{id}/alarms", null, cancellationToken, "maxSize", maxSize);

        /// <summary>
        /// The read and delete calls on either side of this one take a session id in their paths.
        /// </summary>
        public Task<PostAlarmSessionResponse> AlarmSessions_PostAsync(PostAlarmSessionBody body, CancellationToken cancellationToken = default)
            => SendAsync<PostAlarmSessionResponse>(HttpMethod.Post, "alarmSessions", body, cancellationToken);

        public Task<DeleteSessionResponse> AlarmSessions_DeleteByIdAsync(Guid id, CancellationToken cancellationToken = default)
            => SendAsync<DeleteSessionResponse>(HttpMethod.Delete, $"alarmSessions/{id}", null, cancellationToken);

        public Task<GetAlarmSettingsResponse> AlarmSettings_GetAsync(CancellationToken cancellationToken = default)
            => SendAsync<GetAlarmSettingsResponse>(HttpMethod.Get, "alarmSettings", null, cancellationToken);

        /// <summary>
        /// PatchAlarmSettingsBody has no nullable fields, so a patch always holds values for both
        /// retention periods and the trace flag.
        /// </summary>
        public Task<PatchAlarmSettingsResponse> AlarmSettings_PatchAsync(PatchAlarmSettingsBody body, CancellationToken cancellationToken = default)
            => SendAsync<PatchAlarmSettingsResponse>(Patch, "alarmSettings", body, cancellationToken);

        public Task<GetAlarmMessagesResponse> AlarmsMessages_GetMessagesAsync(int? page = null, int? size = null, CancellationToken cancellationToken = default)
            => SendAsync<GetAlarmMessagesResponse>(HttpMethod.Get, "alarmMessages", null, cancellationToken, "page", page, "size", size);

        public Task<GetAlarmSoundsResponse> AlarmSounds_GetAsync(int? page = null, int? size = null, CancellationToken cancellationToken = default)
            => SendAsync<GetAlarmSoundsResponse>(HttpMethod.Get, "alarmSounds", null, cancellationToken, "page", page, "size", size);

        public Task<PostAlarmSoundResponse> AlarmSounds_PostAsync(PostAlarmSoundDto body, CancellationToken cancellationToken = default)
            => SendAsync<PostAlarmSoundResponse>(HttpMethod.Post, "alarmSounds", body, cancellationToken);

        public Task<GetAlarmSoundResponse> AlarmSounds_GetByIdAsync(Guid id, CancellationToken cancellationToken = default)
            => SendAsync<GetAlarmSoundResponse>(HttpMethod.Get, $"alarmSounds/{id}", null, cancellationToken);

        public Task<DeleteAlarmSoundResponse> AlarmSounds_DeleteByIdAsync(Guid id, CancellationToken cancellationToken = default)
            => SendAsync<DeleteAlarmSoundResponse>(HttpMethod.Delete, $"alarmSounds/{id}", null, cancellationToken);

        public Task<GetAlarmStatesResponse> AlarmStates_GetAsync(int? page = null, int? size = null, CancellationToken cancellationToken = default)
            => SendAsync<GetAlarmStatesResponse>(HttpMethod.Get, "alarmStates", null, cancellationToken, "page", page, "size", size);

        public Task<PostAlarmStateResponse> AlarmStates_PostAsync(PostAlarmStateDto body, CancellationToken cancellationToken = default)
            => SendAsync<PostAlarmStateResponse>(HttpMethod.Post, "alarmStates", body, cancellationToken);

        public Task<PatchAlarmStateResponse> AlarmStates_PatchByIdAsync(Guid id, PatchAlarmStateBody body, CancellationToken cancellationToken = default)
            => SendAsync<PatchAlarmStateResponse>(Patch, $"alarmStates/{id}", body, cancellationToken);

        public Task<DeleteAlarmStateResponse> AlarmStates_DeleteByIdAsync(Guid id, CancellationToken cancellationToken = default)
            => SendAsync<DeleteAlarmStateResponse>(HttpMethod.Delete, $"alarmStates/{id}", null, cancellationToken);

        /// <summary>
        /// Statistics take only the include string. There is no paging here.
        /// </summary>
        public Task<GetAlarmStatisticsResponse> AlarmsStatistics_GetAlarmStatisticsAsync(string include = null, CancellationToken cancellationToken = default)
            => SendAsync<GetAlarmStatisticsResponse>(HttpMethod.Get, "alarmStatistics", null, cancellationToken, "include", include);

        public Task<PostAlarmSuppressionResponse> AlarmSuppression_PostAsync(PostAlarmSuppressionBody body, CancellationToken cancellationToken = default)
            => SendAsync<PostAlarmSuppressionResponse>(HttpMethod.Post, "alarmSuppression", body, cancellationToken);

        /// <summary>
        /// source_id is sent as "source.id". With it unset, only the paging pairs can carry values.
        /// </summary>
        public Task<GetAlarmSuppressionResponse> AlarmSuppression_GetAsync(string source_id = null, int? page = null, int? size = null, CancellationToken cancellationToken = default)
            => SendAsync<GetAlarmSuppressionResponse>(HttpMethod.Get, "alarmSuppression", null, cancellationToken, "source.id", source_id, "page", page, "size", size);

        /// <summary>
        /// The name lacks ById, but the id still goes into the path, alarmSuppression/{id}, and the
        /// call uses the inherited Patch value.
        /// </summary>
        public Task<PatchAlarmSuppressionResponse> AlarmSuppression_PatchAsync(Guid id, PatchAlarmSuppressionBody body, CancellationToken cancellationToken = default)
            => SendAsync<PatchAlarmSuppressionResponse>(Patch, $"alarmSuppression/{id}", body, cancellationToken);

        public Task<DeleteAlarmSuppressionResponse> AlarmSuppression_DeleteByIdAsync(Guid id, CancellationToken cancellationToken = default)
            => SendAsync<DeleteAlarmSuppressionResponse>(HttpMethod.Delete, $"alarmSuppression/{id}", null, cancellationToken);
    }

    /// <summary>
    /// An answer of the alarms REST API that is not a success, with its status code and body.
    /// </summary>
    public partial class ApiException : Exception
    {
        /// <summary>
        /// Set only by the constructor, so it always holds the code passed when the exception was
        /// built.
        /// </summary>
        public int StatusCode { get; private set; }

        /// <summary>
        /// The response text exactly as passed in, kept apart from Message so a caller can read the
        /// body without the added status lines.
        /// </summary>
        public string Response { get; private set; }

        /// <summary>
        /// The message joins the text, the status code and the body. For example, "Failed", 404 and
        /// "{}" give "Failed\n\nStatus: 404\nResponse: \n{}". A null response adds nothing after
        /// the last newline, since string concatenation treats null as empty.
        /// </summary>
        public ApiException(string message, int statusCode, string response, Exception innerException)
            : base(message + "\n\nStatus: " + statusCode + "\nResponse: \n" + response, innerException)
        {
            StatusCode = statusCode;
            Response = response;
        }
    }
}
