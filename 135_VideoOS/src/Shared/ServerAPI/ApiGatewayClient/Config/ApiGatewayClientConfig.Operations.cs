using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.Shared.ServerAPI.ApiGatewayClient.Config
{
    // The operations of the configuration REST API that the API gateway command service runs. Paths are those of the
    // management server's configuration API routes (rest/{plural}[/{id}[/{childPlural}[/{childId}]]], POST ...?task=NAME);
    // a GET of a list answers 200 {"array"}, of one item 200 {"data"}, a task 200 {"result"}, an add 201 {"result"}.
    public partial class ApiGatewayClientConfig
    {
        public virtual Task<ArrayResponse<SystemAddresses>> GetAllsystemAddressesAsync(CancellationToken cancellationToken)
            => SendAsync<ArrayResponse<SystemAddresses>>("GET", "systemAddresses", null, 200, cancellationToken);

        public virtual Task<ArrayResponse<Sites>> GetAllsitesAsync(CancellationToken cancellationToken)
            => SendAsync<ArrayResponse<Sites>>("GET", "sites", null, 200, cancellationToken);

        public virtual Task<ArrayResponse<ChildSites>> GetAllchildSitesAsync(CancellationToken cancellationToken)
            => SendAsync<ArrayResponse<ChildSites>>("GET", "childSites", null, 200, cancellationToken);

        public virtual Task<ArrayResponse<ChildSites>> GetAllchildSitesInAchildSitesAsync(Guid id, CancellationToken cancellationToken)
            => SendAsync<ArrayResponse<ChildSites>>("GET", "childSites/" + Segment(id) + "/childSites", null, 200, cancellationToken);

        public virtual Task<ArrayResponse<CameraGroups>> GetAllcameraGroupsAsync(CancellationToken cancellationToken)
            => SendAsync<ArrayResponse<CameraGroups>>("GET", "cameraGroups", null, 200, cancellationToken);

        public virtual Task<ArrayResponse<CameraGroups>> GetAllcameraGroupsInAcameraGroupsAsync(Guid id, CancellationToken cancellationToken)
            => SendAsync<ArrayResponse<CameraGroups>>("GET", "cameraGroups/" + Segment(id) + "/cameraGroups", null, 200, cancellationToken);

        public virtual Task<ArrayResponse<Cameras>> GetAllcamerasInAcameraGroupsAsync(Guid id, CancellationToken cancellationToken)
            => SendAsync<ArrayResponse<Cameras>>("GET", "cameraGroups/" + Segment(id) + "/cameras", null, 200, cancellationToken);

        public virtual Task<ArrayResponse<InputEventGroups>> GetAllinputEventGroupsAsync(CancellationToken cancellationToken)
            => SendAsync<ArrayResponse<InputEventGroups>>("GET", "inputEventGroups", null, 200, cancellationToken);

        public virtual Task<ArrayResponse<InputEventGroups>> GetAllinputEventGroupsInAinputEventGroupsAsync(Guid id, CancellationToken cancellationToken)
            => SendAsync<ArrayResponse<InputEventGroups>>("GET", "inputEventGroups/" + Segment(id) + "/inputEventGroups", null, 200, cancellationToken);

        public virtual Task<ArrayResponse<InputEvents>> GetAllinputEventsInAinputEventGroupsAsync(Guid id, CancellationToken cancellationToken)
            => SendAsync<ArrayResponse<InputEvents>>("GET", "inputEventGroups/" + Segment(id) + "/inputEvents", null, 200, cancellationToken);

        public virtual Task<ArrayResponse<OutputGroups>> GetAlloutputGroupsAsync(CancellationToken cancellationToken)
            => SendAsync<ArrayResponse<OutputGroups>>("GET", "outputGroups", null, 200, cancellationToken);

        public virtual Task<ArrayResponse<OutputGroups>> GetAlloutputGroupsInAoutputGroupsAsync(Guid id, CancellationToken cancellationToken)
            => SendAsync<ArrayResponse<OutputGroups>>("GET", "outputGroups/" + Segment(id) + "/outputGroups", null, 200, cancellationToken);

        public virtual Task<ArrayResponse<Outputs>> GetAlloutputsInAoutputGroupsAsync(Guid id, CancellationToken cancellationToken)
            => SendAsync<ArrayResponse<Outputs>>("GET", "outputGroups/" + Segment(id) + "/outputs", null, 200, cancellationToken);

        public virtual Task<ArrayResponse<MicrophoneGroups>> GetAllmicrophoneGroupsAsync(CancellationToken cancellationToken)
            => SendAsync<ArrayResponse<MicrophoneGroups>>("GET", "microphoneGroups", null, 200, cancellationToken);

        public virtual Task<ArrayResponse<MicrophoneGroups>> GetAllmicrophoneGroupsInAmicrophoneGroupsAsync(Guid id, CancellationToken cancellationToken)
            => SendAsync<ArrayResponse<MicrophoneGroups>>("GET", "microphoneGroups/" + Segment(id) + "/microphoneGroups", null, 200, cancellationToken);

        public virtual Task<ArrayResponse<Microphones>> GetAllmicrophonesInAmicrophoneGroupsAsync(Guid id, CancellationToken cancellationToken)
            => SendAsync<ArrayResponse<Microphones>>("GET", "microphoneGroups/" + Segment(id) + "/microphones", null, 200, cancellationToken);

        public virtual Task<ArrayResponse<SpeakerGroups>> GetAllspeakerGroupsAsync(CancellationToken cancellationToken)
            => SendAsync<ArrayResponse<SpeakerGroups>>("GET", "speakerGroups", null, 200, cancellationToken);

        public virtual Task<ArrayResponse<SpeakerGroups>> GetAllspeakerGroupsInAspeakerGroupsAsync(Guid id, CancellationToken cancellationToken)
            => SendAsync<ArrayResponse<SpeakerGroups>>("GET", "speakerGroups/" + Segment(id) + "/speakerGroups", null, 200, cancellationToken);

        public virtual Task<ArrayResponse<Speakers>> GetAllspeakersInAspeakerGroupsAsync(Guid id, CancellationToken cancellationToken)
            => SendAsync<ArrayResponse<Speakers>>("GET", "speakerGroups/" + Segment(id) + "/speakers", null, 200, cancellationToken);

        public virtual Task<ArrayResponse<MetadataGroups>> GetAllmetadataGroupsAsync(CancellationToken cancellationToken)
            => SendAsync<ArrayResponse<MetadataGroups>>("GET", "metadataGroups", null, 200, cancellationToken);

        public virtual Task<ArrayResponse<MetadataGroups>> GetAllmetadataGroupsInAmetadataGroupsAsync(Guid id, CancellationToken cancellationToken)
            => SendAsync<ArrayResponse<MetadataGroups>>("GET", "metadataGroups/" + Segment(id) + "/metadataGroups", null, 200, cancellationToken);

        public virtual Task<ArrayResponse<Metadata>> GetAllmetadataInAmetadataGroupsAsync(Guid id, CancellationToken cancellationToken)
            => SendAsync<ArrayResponse<Metadata>>("GET", "metadataGroups/" + Segment(id) + "/metadata", null, 200, cancellationToken);

        public virtual Task<ArrayResponse<EventTypeGroups>> GetAlleventTypeGroupsAsync(CancellationToken cancellationToken)
            => SendAsync<ArrayResponse<EventTypeGroups>>("GET", "eventTypeGroups", null, 200, cancellationToken);

        public virtual Task<ArrayResponse<EventTypes>> GetAlleventTypesInAeventTypeGroupsAsync(Guid id, CancellationToken cancellationToken)
            => SendAsync<ArrayResponse<EventTypes>>("GET", "eventTypeGroups/" + Segment(id) + "/eventTypes", null, 200, cancellationToken);

        public virtual Task<ArrayResponse<Tasks>> GetAlltasksAsync(CancellationToken cancellationToken)
            => SendAsync<ArrayResponse<Tasks>>("GET", "tasks", null, 200, cancellationToken);

        public virtual Task<DataResponse<Tasks>> GettasksByIdAsync(string tasks, string id, CancellationToken cancellationToken)
            => SendAsync<DataResponse<Tasks>>("GET", "tasks/" + Segment(id) + TasksQuery(tasks), null, 200, cancellationToken);

        public virtual Task<ResultResponse<ServerTaskResult>> PostTaskForTasksAsync(string task, string id, CancellationToken cancellationToken)
            => SendAsync<ResultResponse<ServerTaskResult>>("POST", "tasks/" + Segment(id) + "?task=" + Segment(task), null, 200, cancellationToken);

        public virtual Task<ArrayResponse<VideoWalls>> GetAllvideoWallsAsync(string query, CancellationToken cancellationToken)
            => SendAsync<ArrayResponse<VideoWalls>>("GET", "videoWalls" + RawQuery(query), null, 200, cancellationToken);

        public virtual Task<DataResponse<VideoWalls>> GetvideoWallsByIdAsync(string tasks, Guid id, CancellationToken cancellationToken)
            => SendAsync<DataResponse<VideoWalls>>("GET", "videoWalls/" + Segment(id) + TasksQuery(tasks), null, 200, cancellationToken);

        public virtual Task<DataResponse<VideoWallPresets>> GetOnevideoWallPresetsInAvideoWallsAsync(Guid idParent, Guid id, CancellationToken cancellationToken)
            => SendAsync<DataResponse<VideoWallPresets>>("GET", "videoWalls/" + Segment(idParent) + "/videoWallPresets/" + Segment(id), null, 200, cancellationToken);

        public virtual Task<ResultResponse<ServerTaskResult>> PostTaskForVideoWallPresetsAsync(string task, Guid id, CancellationToken cancellationToken)
            => SendAsync<ResultResponse<ServerTaskResult>>("POST", "videoWallPresets/" + Segment(id) + "?task=" + Segment(task), null, 200, cancellationToken);

        public virtual Task<PutmonitorsByIdResponse> PutmonitorsByIdAsync(Monitors body, Guid id, CancellationToken cancellationToken)
            => SendAsync<PutmonitorsByIdResponse>("PUT", "monitors/" + Segment(id), body, 200, cancellationToken);

        public virtual Task<ResultResponse<ServerTaskResult>> PostTaskForMonitorsAsync(ApplyMonitorState_RequestBody body, Guid id, CancellationToken cancellationToken)
            => PostTaskAsync("monitors", "ApplyMonitorState", body, id, cancellationToken);

        public virtual Task<ResultResponse<ServerTaskResult>> PostTaskForMonitorsAsync(ApplyViewItemsXml_RequestBody body, Guid id, CancellationToken cancellationToken)
            => PostTaskAsync("monitors", "ApplyViewItemsXml", body, id, cancellationToken);

        public virtual Task<ResultResponse<ServerTaskResult>> PostTaskForMonitorsAsync(ApplyLayout_RequestBody body, Guid id, CancellationToken cancellationToken)
            => PostTaskAsync("monitors", "ApplyLayout", body, id, cancellationToken);

        public virtual Task<ResultResponse<ServerTaskResult>> PostTaskForViewsAsync(string task, ApplyViewToView_RequestBody body, Guid id, CancellationToken cancellationToken)
            => PostTaskAsync("views", task, body, id, cancellationToken);

        public virtual Task<ResultResponse<ServerTaskResult>> PostTaskForViewsAsync(ClearView_RequestBody body, Guid id, CancellationToken cancellationToken)
            => PostTaskAsync("views", "ClearView", body, id, cancellationToken);

        public virtual Task<ResultResponse<ServerTaskResult>> PostTaskForViewsAsync(ClearViewItem_RequestBody body, Guid id, CancellationToken cancellationToken)
            => PostTaskAsync("views", "ClearViewItem", body, id, cancellationToken);

        public virtual Task<ResultResponse<QueryIsPermittedTimeBasedActionResult>> PostTaskForRolesAsync(QueryIsPermittedTimeBasedAction_RequestBody body, CancellationToken cancellationToken)
            => SendAsync<ResultResponse<QueryIsPermittedTimeBasedActionResult>>("POST", "roles?task=QueryIsPermittedTimeBasedAction", body, 200, cancellationToken);

        public virtual Task<ResultResponse<ServerTaskResult>> PostTaskForCamerasAsync(string task, RetrieveEdgeStorage_RequestBody body, Guid id, CancellationToken cancellationToken)
            => PostTaskAsync("cameras", task, body, id, cancellationToken);

        public virtual Task<ResultResponse<ServerTaskResult>> PostTaskForMicrophonesAsync(string task, RetrieveEdgeStorage_RequestBody body, Guid id, CancellationToken cancellationToken)
            => PostTaskAsync("microphones", task, body, id, cancellationToken);

        public virtual Task<ResultResponse<ServerTaskResult>> PostTaskForSpeakersAsync(string task, RetrieveEdgeStorage_RequestBody body, Guid id, CancellationToken cancellationToken)
            => PostTaskAsync("speakers", task, body, id, cancellationToken);

        public virtual Task<ResultResponse<ServerTaskResult>> PostTaskForMetadataAsync(string task, RetrieveEdgeStorage_RequestBody body, Guid id, CancellationToken cancellationToken)
            => PostTaskAsync("metadata", task, body, id, cancellationToken);

        /// <summary>Changes only the fields of the camera named in updateFields (property names).</summary>
        public virtual Task<DataResponse<Cameras>> PatchCameraByIdAsync(Guid id, Cameras body, ICollection<string> updateFields, CancellationToken cancellationToken)
            => SendAsync<DataResponse<Cameras>>("PATCH", "cameras/" + Segment(id), PatchBody(body, updateFields), 200, cancellationToken);

        public virtual Task<DataResponse<Microphones>> PatchMicrophoneByIdAsync(Guid id, Microphones body, ICollection<string> updateFields, CancellationToken cancellationToken)
            => SendAsync<DataResponse<Microphones>>("PATCH", "microphones/" + Segment(id), PatchBody(body, updateFields), 200, cancellationToken);

        public virtual Task<DataResponse<InputEvents>> PatchInputByIdAsync(Guid id, InputEvents body, ICollection<string> updateFields, CancellationToken cancellationToken)
            => SendAsync<DataResponse<InputEvents>>("PATCH", "inputEvents/" + Segment(id), PatchBody(body, updateFields), 200, cancellationToken);

        public virtual Task<DataResponse<Outputs>> PatchOutputByIdAsync(Guid id, Outputs body, ICollection<string> updateFields, CancellationToken cancellationToken)
            => SendAsync<DataResponse<Outputs>>("PATCH", "outputs/" + Segment(id), PatchBody(body, updateFields), 200, cancellationToken);

        public virtual Task<ArrayResponse<ViewGroups>> GetAllviewGroupsAsync(string query, CancellationToken cancellationToken)
            => SendAsync<ArrayResponse<ViewGroups>>("GET", "viewGroups" + RawQuery(query), null, 200, cancellationToken);

        public virtual Task<DataResponse<ViewGroups>> GetviewGroupsByIdAsync(string tasks, Guid id, CancellationToken cancellationToken)
            => SendAsync<DataResponse<ViewGroups>>("GET", "viewGroups/" + Segment(id) + TasksQuery(tasks), null, 200, cancellationToken);

        public virtual Task<DataResponse<Views>> GetviewsByIdAsync(string tasks, Guid id, CancellationToken cancellationToken)
            => SendAsync<DataResponse<Views>>("GET", "views/" + Segment(id) + TasksQuery(tasks), null, 200, cancellationToken);

        /// <summary>Adds the view to the view group id.</summary>
        public virtual Task<ResultResponse<Views>> PostviewGroupsByIdviewsAsync(Views body, Guid id, CancellationToken cancellationToken)
            => SendAsync<ResultResponse<Views>>("POST", "viewGroups/" + Segment(id) + "/views", body, 201, cancellationToken);

        /// <summary>Adds the view group under the view group id (the group's add task).</summary>
        public virtual Task<ResultResponse<ViewGroups>> PostviewGroupsByIdAsync(Guid id, ViewGroups body, CancellationToken cancellationToken)
            => SendAsync<ResultResponse<ViewGroups>>("POST", "viewGroups/" + Segment(id), body, 201, cancellationToken);

        public virtual Task<DataResponse<ViewGroups>> PatchviewGroupsByIdAsync(ViewGroups body, Guid id, CancellationToken cancellationToken)
            => SendAsync<DataResponse<ViewGroups>>("PATCH", "viewGroups/" + Segment(id), body, 200, cancellationToken);

        public virtual Task<DataResponse<Views>> PatchviewsByIdAsync(Views body, Guid id, CancellationToken cancellationToken)
            => SendAsync<DataResponse<Views>>("PATCH", "views/" + Segment(id), body, 200, cancellationToken);

        public virtual Task<DeleteResponse> DeleteviewGroupsByIdAsync(string tasks, Guid id, CancellationToken cancellationToken)
            => SendAsync<DeleteResponse>("DELETE", "viewGroups/" + Segment(id) + TasksQuery(tasks), null, 200, cancellationToken);

        public virtual Task<DeleteResponse> DeleteviewGroupsByIdviewsAsync(Guid idParent, Guid id, CancellationToken cancellationToken)
            => SendAsync<DeleteResponse>("DELETE", "viewGroups/" + Segment(idParent) + "/views/" + Segment(id), null, 200, cancellationToken);

        /// <summary>Runs the task on the item {plural}/{id} with the body as its parameters.</summary>
        private Task<ResultResponse<ServerTaskResult>> PostTaskAsync(string plural, string task, object body, Guid id, CancellationToken cancellationToken)
            => SendAsync<ResultResponse<ServerTaskResult>>("POST", plural + "/" + Segment(id) + "?task=" + Segment(task), body, 200, cancellationToken);
    }
}
