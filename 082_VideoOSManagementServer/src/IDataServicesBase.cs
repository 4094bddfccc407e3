using VideoOS.Management.Common.Search;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Data components are IDisposable. The business objects create one per operation and wrap it
    /// in using.
    /// </summary>
    internal interface IAccessControlMemberComponent : System.IDisposable
    {
        AccessControlMember[] QueryAccessControlMembers(IGeminiRequestContext requestContext, string groupId);
        AccessControlMember[] QueryAccessControlAllMembers(IGeminiRequestContext requestContext);
        void AddAccessControlMember(IGeminiRequestContext requestContext, string groupid, string memberId);
        void RemoveAccessControlMember(IGeminiRequestContext requestContext, string groupid, string memberId);
        string QueryOwningGroupId(IGeminiRequestContext requestContext, string memberId);
    }


    internal interface IArchiveStorageComponent : System.IDisposable
    {
        /// <summary>
        /// Here and in the interfaces below, a sessionId ties the stored change to a later
        /// LogSession call made with the same id.
        /// </summary>
        void CreateArchiveStorage(string recordingStorageId, ArchiveStorageDataContract archiveStorage, System.Guid sessionId, int limit);
        ArchiveStorageDataContract QueryArchiveStorage(string archiveStorageId);
        ArchiveStorageDataContract[] QueryArchiveStorages(string recordingStorageId);
        ArchiveStorageDataContract[] QueryArchiveStorages(string[] ids);
        void UpdateArchiveStorage(ArchiveStorageDataContract archiveStorage, System.Guid sessionId);
        StorageDiskInformationInternal QueryArchiveStorageDiskUsage(string archiveStorageId);
        string[] QueryArchiveStorageIdsByDeviceId(string deviceId);
        string[] QueryArchiveStorageIdsByRecordingServerId(string recordingServerId);
        string[] QueryArchiveStorageIdsByRecordingStorageId(string recordingStorageId);

        /// <summary>
        /// Enables FramerateReduction for the specified ArchiveStorage.
        /// Note that this setting applies for all databases in the ArchiveStorage.
        /// </summary>
        /// <param name="archiveStorageId"></param>
        /// <param name="enable"></param>
        /// <param name="sessionId"></param>
        void EnableFramerateReduction(string archiveStorageId, bool enable, System.Guid sessionId);
        string GetRecordingServerId(string archiveStorageId);
        string GetRecordingStorageId(string archiveStorageId);
    }

    /// <summary>
    /// The item type is generic. Query methods return metadata as T, and the audio bytes come only
    /// from QueryAudioMessageContentById.
    /// </summary>
    public interface IAudioMessageComponent<T> : System.IDisposable
    {
        void CreateAudioMessage(string id, string name, string description, string originalFileName, byte[] content, int maxMessageCount);
        string[] QueryAudioMessageIds();
        T[] QueryAudioMessages();
        T[] QueryAudioMessagesByIds(string[] ids);
        T QueryAudioMessageById(string id);
        byte[] QueryAudioMessageContentById(string id);
        void UpdateAudioMessage(string id, string name, string description);
        /// <summary>
        /// Content has its own update, which takes a session id. UpdateAudioMessage changes only
        /// the name and description.
        /// </summary>
        void UpdateAudioMessageContent(string id, string originalFileName, byte[] content, System.Guid sessionId);
        void DeleteAudioMessage(string id, System.Guid sessionId);
    }

    /// <summary>
    /// Metadata only. The audio bytes are not part of the item.
    /// </summary>
    public interface IAudioMessageItem
    {
        string Id { get; set; }
        string Name { get; set; }
        string Description { get; set; }
        System.DateTime LastModified { get; set; }
        string OriginalFileName { get; set; }
    }

    /// <summary>
    /// The caller supplies the id on create.
    /// </summary>
    public interface IBasicOwnerInfoComponent : System.IDisposable
    {
        void CreateBasicOwnerInfo(string id, string name, string property, string order);
        string[] QueryBasicOwnerInfoIds();
        BasicOwnerInfo[] QueryBasicOwnerInfosByIds(string[] ids);
        BasicOwnerInfo[] QueryBasicOwnerInfo();
        BasicOwnerInfo QueryBasicOwnerInfoById(string id);
        void UpdateBasicOwnerInfo(string id, string name, string property, string order, System.Guid sessionId);
        void DeleteBasicOwnerInfo(string id, System.Guid sessionId);
    }

    public interface IBasicUserComponent : System.IDisposable
    {
        /// <summary>
        /// Deletes a basic user from the system.
        /// </summary>
        /// <param name="id">The externally assigned identification of the basic user to be deleted.</param>
        /// <param name="sid">MS Windows user SID for the basic user.</param>
        /// <param name="userName">The account/user name for the user (shown in the management client) </param>
        /// <param name="sessionId">used for logging</param>
        void DeleteBasicUser(string id, string sid, string userName, System.Guid sessionId);
    }

    /// <summary>
    /// Each CancellationTokenSource it creates is IDisposable and belongs to the caller.
    /// </summary>
    internal interface ICancellationTokenSourceFactory
    {
        System.Threading.CancellationTokenSource CreateCancellationTokenSource();
    }

    /// <summary>
    /// The caller supplies ids on create. The settings argument is either a zero-length string or
    /// XML.
    /// </summary>
    public interface IClientProfileComponent : System.IDisposable
    {
        /// <summary>
        /// Creates a new ClientProfile
        /// </summary>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="description"></param>
        /// <param name="settings">0 length string or XML</param>
        /// <param name="profileType"></param>
        void CreateClientProfile(string id, string name, string description, string settings, ClientProfileType profileType);
        /// <summary>
        /// Queries all the ClientProfile ids of a specific type
        /// </summary>
        /// <param name="profileType"></param>
        /// <returns></returns>
        string[] QueryClientProfileIds(ClientProfileType profileType);
        /// <summary>
        /// Query ClienProfile using the id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        ClientProfile QueryClientProfileById(string id);
        /// <summary>
        /// Query a collection of ClientProfiles using a collection of ids
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        ClientProfile[] QueryClientProfilesByIds(string[] ids);
        /// <summary>
        /// Changes the name of a ClientProfile
        /// </summary>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="description"></param>
        /// <param name="settings">0 length string or XML</param>
        void UpdateClientProfile(string id, string name, string description, string settings);
        /// <summary>
        /// Deletes a ClientProfile from the system
        /// </summary>
        /// <param name="id"></param>
        void DeleteClientProfile(string id);

        /// <summary>
        /// Attach a specific ClientProfile to a role
        /// If there is another ClientProfile attached to the same role, delete it
        /// </summary>
        /// <param name="id"></param>
        /// <param name="roleId"></param>
        /// <param name="sessionId"></param>
        void AttachClientProfileToRole(string id, string roleId, System.Guid sessionId);

        /// <summary>
        /// Decrease priority for a given ClientProfile
        /// </summary>
        /// <param name="id"></param>
        void MovePriorityDown(string id);

        /// <summary>
        /// Increase prority for a given ClientProfile
        /// </summary>
        /// <param name="id"></param>
        void MovePriorityUp(string id);
        /// <summary>
        /// Returns the active ClientProfile Id for a specific user and ClientProfileType.
        /// </summary>
        /// <param name="userSid"></param>
        /// <param name="profileType"></param>
        /// <returns></returns>
        string QueryActiveProfileId(string userSid, ClientProfileType profileType);

        /// <summary>
        /// Returns the attached ClientProfile Id for a specific role ClientProfileType.
        /// </summary>
        /// <param name="roleId"></param>
        /// <param name="profileType"></param>
        /// <returns></returns>
        string QueryProfileIdByRoleId(string roleId, ClientProfileType profileType);
    }

    /// <summary>
    /// Each cookie is created for one user SID and one action. IsAuthorized is asked with that same
    /// pair plus the cookie id.
    /// </summary>
    public interface IAuthorizeCookieComponent : System.IDisposable
    {
        string CreateAuthorizationCookie(string userSid, VideoOS.WebService.Common.ServerCommandService.AuthorizationActionType action);

        void DeleteCookie(string authorizationId, string userSid, VideoOS.WebService.Common.ServerCommandService.AuthorizationActionType action);

        void DeleteInvalidCookies(string userSid);

        void ExtendCookieValidTime(string authorizationId, int addedTimeSec);

        bool IsAuthorized(string userSid, string authorizationId, VideoOS.WebService.Common.ServerCommandService.AuthorizationActionType action);
    }

    internal interface IClientProfileSpecificationCacheManager
    {
        /// <summary>
        /// Gets an array of encrypted, unique client profile settings.
        /// </summary>
        string[] EncryptedClientProfileSettings { get; }
    }
}
