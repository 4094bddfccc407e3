using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.Shared.ServerAPI.ApiGatewayClient.Config
{
    /// <summary>The operations of the configuration REST API client (<see cref="ApiGatewayClientConfig"/>).</summary>
    public interface IApiGatewayClientConfig
    {
        Task<PostmipKindsByIdmipItemsCreateResponse> PostmipKindsByIdmipItemsAsync(DrarivelItems body, Guid id, CancellationToken cancellationToken);
        Task<GetOnemipItemsInAmipKindsResponse> GetOnemipItemsInAmipKindsAsync(Guid idParent, Guid id, CancellationToken cancellationToken);
        Task<DeletemipKindsByIdmipItemsResponse> DeletemipKindsByIdmipItemsAsync(Guid idParent, Guid id, CancellationToken cancellationToken);
        Task<GetmonitorsByIdResponse> GetmonitorsByIdAsync(string tasks, Guid id, CancellationToken cancellationToken);
        Task<ArrayResponse<SystemAddresses>> GetAllsystemAddressesAsync(CancellationToken cancellationToken);
        Task<ArrayResponse<Sites>> GetAllsitesAsync(CancellationToken cancellationToken);
        Task<ArrayResponse<ChildSites>> GetAllchildSitesAsync(CancellationToken cancellationToken);
        Task<ArrayResponse<ChildSites>> GetAllchildSitesInAchildSitesAsync(Guid id, CancellationToken cancellationToken);
        Task<ArrayResponse<CameraGroups>> GetAllcameraGroupsAsync(CancellationToken cancellationToken);
        Task<ArrayResponse<CameraGroups>> GetAllcameraGroupsInAcameraGroupsAsync(Guid id, CancellationToken cancellationToken);
        Task<ArrayResponse<Cameras>> GetAllcamerasInAcameraGroupsAsync(Guid id, CancellationToken cancellationToken);
        Task<ArrayResponse<InputEventGroups>> GetAllinputEventGroupsAsync(CancellationToken cancellationToken);
        Task<ArrayResponse<InputEventGroups>> GetAllinputEventGroupsInAinputEventGroupsAsync(Guid id, CancellationToken cancellationToken);
        Task<ArrayResponse<InputEvents>> GetAllinputEventsInAinputEventGroupsAsync(Guid id, CancellationToken cancellationToken);
        Task<ArrayResponse<OutputGroups>> GetAlloutputGroupsAsync(CancellationToken cancellationToken);
        Task<ArrayResponse<OutputGroups>> GetAlloutputGroupsInAoutputGroupsAsync(Guid id, CancellationToken cancellationToken);
        Task<ArrayResponse<Outputs>> GetAlloutputsInAoutputGroupsAsync(Guid id, CancellationToken cancellationToken);
        Task<ArrayResponse<MicrophoneGroups>> GetAllmicrophoneGroupsAsync(CancellationToken cancellationToken);
        Task<ArrayResponse<MicrophoneGroups>> GetAllmicrophoneGroupsInAmicrophoneGroupsAsync(Guid id, CancellationToken cancellationToken);
        Task<ArrayResponse<Microphones>> GetAllmicrophonesInAmicrophoneGroupsAsync(Guid id, CancellationToken cancellationToken);
        Task<ArrayResponse<SpeakerGroups>> GetAllspeakerGroupsAsync(CancellationToken cancellationToken);
        Task<ArrayResponse<SpeakerGroups>> GetAllspeakerGroupsInAspeakerGroupsAsync(Guid id, CancellationToken cancellationToken);
        Task<ArrayResponse<Speakers>> GetAllspeakersInAspeakerGroupsAsync(Guid id, CancellationToken cancellationToken);
        Task<ArrayResponse<MetadataGroups>> GetAllmetadataGroupsAsync(CancellationToken cancellationToken);
        Task<ArrayResponse<MetadataGroups>> GetAllmetadataGroupsInAmetadataGroupsAsync(Guid id, CancellationToken cancellationToken);
        Task<ArrayResponse<Metadata>> GetAllmetadataInAmetadataGroupsAsync(Guid id, CancellationToken cancellationToken);
        Task<ArrayResponse<EventTypeGroups>> GetAlleventTypeGroupsAsync(CancellationToken cancellationToken);
        Task<ArrayResponse<EventTypes>> GetAlleventTypesInAeventTypeGroupsAsync(Guid id, CancellationToken cancellationToken);
        Task<ArrayResponse<Tasks>> GetAlltasksAsync(CancellationToken cancellationToken);
        Task<DataResponse<Tasks>> GettasksByIdAsync(string tasks, string id, CancellationToken cancellationToken);
        Task<ResultResponse<ServerTaskResult>> PostTaskForTasksAsync(string task, string id, CancellationToken cancellationToken);
        Task<ArrayResponse<VideoWalls>> GetAllvideoWallsAsync(string query, CancellationToken cancellationToken);
        Task<DataResponse<VideoWalls>> GetvideoWallsByIdAsync(string tasks, Guid id, CancellationToken cancellationToken);
        Task<DataResponse<VideoWallPresets>> GetOnevideoWallPresetsInAvideoWallsAsync(Guid idParent, Guid id, CancellationToken cancellationToken);
        Task<ResultResponse<ServerTaskResult>> PostTaskForVideoWallPresetsAsync(string task, Guid id, CancellationToken cancellationToken);
        Task<PutmonitorsByIdResponse> PutmonitorsByIdAsync(Monitors body, Guid id, CancellationToken cancellationToken);
        Task<ResultResponse<ServerTaskResult>> PostTaskForMonitorsAsync(ApplyMonitorState_RequestBody body, Guid id, CancellationToken cancellationToken);
        Task<ResultResponse<ServerTaskResult>> PostTaskForMonitorsAsync(ApplyViewItemsXml_RequestBody body, Guid id, CancellationToken cancellationToken);
        Task<ResultResponse<ServerTaskResult>> PostTaskForMonitorsAsync(ApplyLayout_RequestBody body, Guid id, CancellationToken cancellationToken);
        Task<ResultResponse<ServerTaskResult>> PostTaskForViewsAsync(string task, ApplyViewToView_RequestBody body, Guid id, CancellationToken cancellationToken);
        Task<ResultResponse<ServerTaskResult>> PostTaskForViewsAsync(ClearView_RequestBody body, Guid id, CancellationToken cancellationToken);
        Task<ResultResponse<ServerTaskResult>> PostTaskForViewsAsync(ClearViewItem_RequestBody body, Guid id, CancellationToken cancellationToken);
        Task<ResultResponse<QueryIsPermittedTimeBasedActionResult>> PostTaskForRolesAsync(QueryIsPermittedTimeBasedAction_RequestBody body, CancellationToken cancellationToken);
        Task<ResultResponse<ServerTaskResult>> PostTaskForCamerasAsync(string task, RetrieveEdgeStorage_RequestBody body, Guid id, CancellationToken cancellationToken);
        Task<ResultResponse<ServerTaskResult>> PostTaskForMicrophonesAsync(string task, RetrieveEdgeStorage_RequestBody body, Guid id, CancellationToken cancellationToken);
        Task<ResultResponse<ServerTaskResult>> PostTaskForSpeakersAsync(string task, RetrieveEdgeStorage_RequestBody body, Guid id, CancellationToken cancellationToken);
        Task<ResultResponse<ServerTaskResult>> PostTaskForMetadataAsync(string task, RetrieveEdgeStorage_RequestBody body, Guid id, CancellationToken cancellationToken);
        Task<DataResponse<Cameras>> PatchCameraByIdAsync(Guid id, Cameras body, ICollection<string> updateFields, CancellationToken cancellationToken);
        Task<DataResponse<Microphones>> PatchMicrophoneByIdAsync(Guid id, Microphones body, ICollection<string> updateFields, CancellationToken cancellationToken);
        Task<DataResponse<InputEvents>> PatchInputByIdAsync(Guid id, InputEvents body, ICollection<string> updateFields, CancellationToken cancellationToken);
        Task<DataResponse<Outputs>> PatchOutputByIdAsync(Guid id, Outputs body, ICollection<string> updateFields, CancellationToken cancellationToken);
        Task<ArrayResponse<ViewGroups>> GetAllviewGroupsAsync(string query, CancellationToken cancellationToken);
        Task<DataResponse<ViewGroups>> GetviewGroupsByIdAsync(string tasks, Guid id, CancellationToken cancellationToken);
        Task<DataResponse<Views>> GetviewsByIdAsync(string tasks, Guid id, CancellationToken cancellationToken);
        Task<ResultResponse<Views>> PostviewGroupsByIdviewsAsync(Views body, Guid id, CancellationToken cancellationToken);
        Task<ResultResponse<ViewGroups>> PostviewGroupsByIdAsync(Guid id, ViewGroups body, CancellationToken cancellationToken);
        Task<DataResponse<ViewGroups>> PatchviewGroupsByIdAsync(ViewGroups body, Guid id, CancellationToken cancellationToken);
        Task<DataResponse<Views>> PatchviewsByIdAsync(Views body, Guid id, CancellationToken cancellationToken);
        Task<DeleteResponse> DeleteviewGroupsByIdAsync(string tasks, Guid id, CancellationToken cancellationToken);
        Task<DeleteResponse> DeleteviewGroupsByIdviewsAsync(Guid idParent, Guid id, CancellationToken cancellationToken);
    }
}
