using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Log;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// VideoWallPreset contains information about a Video Wall Preset.
    /// </summary>
    public sealed class VideoWallPreset
    {
        /// <summary>
        /// The Unique Identifier of the Video Wall Preset
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// The Name of the Video Wall Preset
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The Description of the Video Wall Preset
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// The Date and Time when the Video Wall Preset was Created in the Database
        /// </summary>
        public DateTime CreatedDate { get; set; }

        /// <summary>
        /// Check when this item was last modified
        /// </summary>
        public DateTime LastModified { get; set; }

        /// <summary>
        /// Custom properties for this video wall preset.  
        /// </summary>
        public CustomProperty[] CustomProperties { get; set; }

        /// <summary>
        /// Unique Identifier of the parent Video Wall
        /// </summary>
        public string VideoWallId { get; set; }

        /// <summary>
        /// Returns null in two cases: the preset has no parent video wall, or the caller lacks
        /// GENERIC_READ on that wall. The caller cannot tell the two cases apart.
        /// </summary>
        internal static VideoWallPreset QueryVideoWallPreset(IGeminiRequestContext requestContext, string videoWallPresetId)
        {
            VideoWallPreset videoWallPreset = null;
            // Validates the id, and may normalise it, before it is used in any lookup.
            Validation.CheckObjectId(ref videoWallPresetId, "videoWallPresetId", false);
            using (var videoWallPresetComponent = requestContext.CreateVideoWallPresetComponent())
            {
                var parentVideoWallId = videoWallPresetComponent.GetVideoWallId(videoWallPresetId);
                if (parentVideoWallId == null)
                    return null;

                // Permission is checked on the parent video wall, not on the preset itself.
                if (requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.SmartWall, "GENERIC_READ", parentVideoWallId))
                    videoWallPreset = videoWallPresetComponent.QueryVideoWallPreset(videoWallPresetId);
            }
            return videoWallPreset;
        }

        /// <summary>
        /// Loads all the requested presets first and then removes those whose video wall the caller
        /// cannot read. The result can therefore be shorter than the ids passed in.
        /// </summary>
        internal static VideoWallPreset[] QueryVideoWallPresetsByIds(IGeminiRequestContext requestContext, string[] videoWallPresetIds)
        {
            VideoWallPreset[] videoWallPresets;
            using (var videoWallPresetComponent = requestContext.CreateVideoWallPresetComponent())
            {
                var preFiltered = videoWallPresetComponent.QueryVideoWallPresetsByIds(videoWallPresetIds);
                videoWallPresets = FilterVideoWallPresetsBasedOnPermissions(requestContext, preFiltered);
            }
            return videoWallPresets;
        }

        internal static string[] QueryVideoWallPresetIds(IGeminiRequestContext requestContext, string videoWallId)
        {
            // Lacking read permission on the wall gives an empty array, not an error.
            var videoWallPresetIds = new string[0];
            if (requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.SmartWall, "GENERIC_READ", videoWallId))
            {
                using (var videoWallPresetComponent = requestContext.CreateVideoWallPresetComponent())
                {
                    videoWallPresetIds = videoWallPresetComponent.QueryVideoWallPresetIds(videoWallId);
                }
            }
            return videoWallPresetIds;
        }

        internal static IEnumerable<VideoWallPreset> QueryVideoWallPresetsByVideoWallIds(IGeminiRequestContext requestContext, string[] videoWallIds)
        {
            // An empty input returns early, before any component is created or database call is
            // made.
            if (videoWallIds.Length == 0)
            {
                return Array.Empty<VideoWallPreset>();
            }

            using (var videoWallPresetComponent = requestContext.CreateVideoWallPresetComponent())
            {
                // Every id must parse as a Guid. A malformed id makes Guid.Parse throw
                // FormatException, and a null id throws ArgumentNullException.
                return videoWallPresetComponent.QueryVideoWallPresetsByVideoWallIds(Array.ConvertAll(videoWallIds, id => Guid.Parse(id)));
            }
        }

        internal static VideoWallPreset CreateVideoWallPreset(IGeminiRequestContext requestContext, string videoWallId, VideoWallPreset newVideoWallPreset)
        {
            // The SmartWall feature licence is checked before any validation or database work.
            GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, "SmartWall");

            // One session id ties the database change to the session log entry written after the
            // change succeeds.
            var sessionId = Guid.NewGuid();
            Validation.CheckObjectId(ref videoWallId, "videoWallId", false);
            Validation.CheckName(newVideoWallPreset.Name, "name");
            var description = newVideoWallPreset.Description;
            // The description goes through a ref variable because CheckDescription may rewrite it.
            // The checked value is stored back on the preset.
            Validation.CheckDescription(ref description, "description");
            newVideoWallPreset.Description = description;
            // An id is obtained from GetGuid, which receives the caller's id, before the insert.
            newVideoWallPreset.Id = GeminiResourceComponent.GetGuid(newVideoWallPreset.Id);
            
            try
            {
                // Write permission is on the parent video wall. A wall unknown to security is
                // reported as VideoWallNotFoundException.
                requestContext.GetService<SecurityManagerService>().CheckPermission(requestContext, SecurityNamespaceIdentifier.SmartWall, "GENERIC_WRITE", videoWallId);
            }
            catch (SecurityObjectDoesNotExistException)
            {
                throw new VideoWallNotFoundException();
            }

            using (var component = requestContext.CreateComponent<VideoWallPresetComponent>())
            {
                component.CreateVideoWallPreset(videoWallId, newVideoWallPreset, sessionId);
                // Re-reads the stored preset so that the caller gets the values set by the
                // database, such as the dates. The change event uses the id of this re-read
                // object.
                newVideoWallPreset = FindVideoWallPreset(requestContext, newVideoWallPreset.Id);

                Integration.FireVideoWallPresetChangedEvent(requestContext, newVideoWallPreset.Id, videoWallId, EventAction.Added);
            }

            // The session is logged only after the change and its event have succeeded. If any
            // earlier step throws, nothing is logged.
            using (var vmoLogManager = new VmoLogManager(requestContext))
            {
                vmoLogManager.LogSession(sessionId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }
            
            return newVideoWallPreset;
        }

        /// <summary>
        /// Follows the same order as create: licence, then validation, then a write permission
        /// check on the parent wall, then the update, re-read, event and session log.
        /// </summary>
        internal static VideoWallPreset UpdateVideoWallPreset(IGeminiRequestContext requestContext, VideoWallPreset videoWallPreset)
        {
            GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, "SmartWall");
            var sessionId = Guid.NewGuid();
            var videoWallPresetId = videoWallPreset.Id;
            Validation.CheckObjectId(ref videoWallPresetId, "videoWallPresetId", false);
            Validation.CheckName(videoWallPreset.Name, "name");
            var description = videoWallPreset.Description;
            Validation.CheckDescription(ref description, "description");
            videoWallPreset.Description = description;

            using (var component = requestContext.CreateComponent<VideoWallPresetComponent>())
            {
                // The wall is found from the stored preset, not from the VideoWallId in the
                // request, so an update cannot move a preset to another wall through that field.
                var videoWallId = component.GetVideoWallId(videoWallPresetId);
                try
                {
                    requestContext.GetService<SecurityManagerService>().CheckPermission(requestContext, SecurityNamespaceIdentifier.SmartWall, "GENERIC_WRITE", videoWallId);
                }
                catch (SecurityObjectDoesNotExistException)
                {
                    // Here an unknown security object is reported as the preset not being found,
                    // because the wall id came from the preset.
                    throw new VideoWallPresetNotFoundException();
                }
                
                component.UpdateVideoWallPreset(videoWallPreset, sessionId);
                // Re-reads by videoWallPreset.Id, not by the validated videoWallPresetId copy.
                videoWallPreset = FindVideoWallPreset(requestContext, videoWallPreset.Id);
                Integration.FireVideoWallPresetChangedEvent(requestContext, videoWallPreset.Id, videoWallId, EventAction.Updated);
            }

            using (var vmoLogManager = new VmoLogManager(requestContext))
            {
                vmoLogManager.LogSession(sessionId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            return videoWallPreset;
        }

        /// <summary>
        /// Unlike create, update and activate, delete does not check the SmartWall licence.
        /// </summary>
        internal static void DeleteVideoWallPreset(IGeminiRequestContext requestContext, string videoWallPresetId)
        {
            var sessionId = Guid.NewGuid();
            Validation.CheckObjectId(ref videoWallPresetId, "videoWallPresetId", false);
            using (var component = requestContext.CreateComponent<VideoWallPresetComponent>())
            {
                var videoWallId = component.GetVideoWallId(videoWallPresetId);
                try
                {
                    requestContext.GetService<SecurityManagerService>().CheckPermission(requestContext, SecurityNamespaceIdentifier.SmartWall, "GENERIC_WRITE", videoWallId);
                }
                catch (SecurityObjectDoesNotExistException)
                {
                    throw new VideoWallPresetNotFoundException();
                }

                component.DeleteVideoWallPreset(videoWallPresetId, sessionId);
                // The event is raised with the id that was passed in, since the preset no longer
                // exists to be re-read.
                Integration.FireVideoWallPresetChangedEvent(requestContext, videoWallPresetId, videoWallId, EventAction.Deleted);
            }

            using (var vmoLogManager = new VmoLogManager(requestContext))
            {
                vmoLogManager.LogSession(sessionId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }
        }

        /// <summary>
        /// Activation needs both OPERATE and time-based OPERATE permission on the parent wall, and
        /// both are checked before anything changes.
        /// </summary>
        internal static void ActivateVideoWallPreset(IGeminiRequestContext requestContext, string videoWallPresetId)
        {
            GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, "SmartWall");
            var sessionId = Guid.NewGuid();
            Validation.CheckObjectId(ref videoWallPresetId, "videoWallPresetId", false);
            using (var component = requestContext.CreateComponent<VideoWallPresetComponent>())
            {
                var videoWallId = component.GetVideoWallId(videoWallPresetId);
                try
                {
                    requestContext.GetService<SecurityManagerService>().CheckPermission(requestContext, SecurityNamespaceIdentifier.SmartWall, "OPERATE", videoWallId);
                    requestContext.GetService<SecurityManagerService>().CheckTimeBasedPermission(requestContext, SecurityNamespaceIdentifier.SmartWall, "OPERATE", videoWallId);
                }
                catch (SecurityObjectDoesNotExistException)
                {
                    throw new VideoWallPresetNotFoundException();
                }
            }

            // Activation uses a separate component from the one used for the permission check.
            // That first component is disposed before this one is created.
            using (var videoWallFunctionalityComponent = requestContext.CreateComponent<VideoWallFunctionalityComponent>())
            {
                var monitorViews = videoWallFunctionalityComponent.ActivateVideoWallPreset(videoWallPresetId, sessionId);
                // The wall id is looked up again through the functionality component after
                // activation. The changed monitors come back as (view id, monitor id) pairs.
                var videoWallId = videoWallFunctionalityComponent.GetVideoWallId(videoWallPresetId);
                // One MonitorViewChanged event is raised for each monitor view the preset changed.
                // No preset-level event is raised.
                foreach (var viewIdAndMonitorId in monitorViews)
                {
                    Integration.FireMonitorViewChanged(requestContext, viewIdAndMonitorId.Item1, viewIdAndMonitorId.Item2, videoWallId, EventAction.Updated);
                }
            }

            using (var vmoLogManager = new VmoLogManager(requestContext))
            {
                vmoLogManager.LogSession(sessionId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }
        }

        /// <summary>
        /// Reads the preset without any permission check. It is used only after the caller has
        /// passed a write check.
        /// </summary>
        private static VideoWallPreset FindVideoWallPreset(IGeminiRequestContext requestContext, string videoWallPresetId)
        {
            using (var component = requestContext.CreateVideoWallPresetComponent())
            {
                var videoWallPreset = component.QueryVideoWallPreset(videoWallPresetId);
                return videoWallPreset;
            }
        }

        private static VideoWallPreset[] FilterVideoWallPresetsBasedOnPermissions(IGeminiRequestContext requestContext, VideoWallPreset[] videoWallPresetArray)
        {
            // Each preset is checked for GENERIC_READ against its VideoWallId, the same rule
            // QueryVideoWallPreset applies to a single preset.
            return SecurityFilterUtilities
            .FilterItems(requestContext, SecurityNamespaceIdentifier.SmartWall, "GENERIC_READ", 
                         videoWallPresetArray.Select(p => (p, p.Id, p.VideoWallId)))
            .ToArray();
        }
    }

    /// <summary>
    /// Exception thrown when trying to create Video Wall Preset with a Video Wall which is not found in the system
    /// </summary>
    [Serializable]
    public class VideoWallPresetNoVideoWallException : AdministrationSubsystemException
    {
        /// <summary>
        /// SQL error code for Video Wall Preset error where failure in creating or updating Video Wall Preset when insufficient information to identify the target video wall was available. 
        /// </summary>
        public const int SqlErrorCode = 60209;

        #region Error Code
        /// <summary>
        /// Error when failure in creating or updating Video Wall Preset when insufficient information to identify the target video wall was available. 
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // Exceptions that carry an SqlError attribute are matched by this code, so it must
            // stay equal to the code raised by the database.
            get { return SqlErrorCode; }
        }
        #endregion

        #region Constructors      
        /// <summary>
        /// Error for failure to create or update Video Wall Preset because the video wall was not found.
        /// </summary>
        public VideoWallPresetNoVideoWallException()
            : base(VideoOS.Management.Server.Properties.VmoResources.VMO60209)
        {
        }
        #endregion

        #region Database

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ex">Corresponding DatabaseException</param>
        /// <param name="databaseError">Database Error data, containing error message, code and message parameters</param>
        [SqlError(SqlErrorCode)]
        public VideoWallPresetNoVideoWallException(DatabaseException ex, DatabaseError databaseError)
            : this()
        {
        }
        #endregion 
    }

    /// <summary>
    /// Exception thrown when trying to create Video Wall Preset that already exists in the system.
    /// </summary>
    [Serializable]
    public class VideoWallPresetCreationException : AdministrationSubsystemException
    {
        /// <summary>
        /// SQL error code for Video Wall Preset creation exception when video wall preset already exists.
        /// </summary>
        public const int SqlErrorCode = 60204;
 
        #region Error Code
        /// <summary>
        /// Error creation exception when video wall preset already exists
        /// </summary>
        protected override int ErrorCodeDefault
        {
            get { return SqlErrorCode; }
        }
        #endregion

        #region Constructors        
        ///<summary>
        /// Error thrown when attempting to create video wall preset with the same name as an existing video wall preset
        ///</summary>
        /// <param name="videoWallPresetName">Name of the video wall preset</param>
        /// <param name="videoWallName">Name of the video wall</param>
        public VideoWallPresetCreationException(string videoWallPresetName, string videoWallName)
            :  base(FormatMessage(videoWallPresetName, videoWallName))
        {
            // The parameter keys 0 and 1 match the order of the placeholders in the formatted
            // message.
            this.MessageParameters.Add(0, new MessageParameter(0, "VideoWallPresetName", videoWallPresetName));
            this.MessageParameters.Add(1, new MessageParameter(1, "VideoWallName", videoWallName));
        }
        #endregion

        #region Database

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ex">Corresponding DatabaseException</param>
        /// <param name="databaseError">Database Error data, containing error message, code and message parameters</param>
        [SqlError(SqlErrorCode)]
        public VideoWallPresetCreationException(DatabaseException ex, DatabaseError databaseError)
            : this(DatabaseErrorExtensions.ExtractString(databaseError, "name"), DatabaseErrorExtensions.ExtractString(databaseError, "videoWallName"))
        {
        }
        #endregion

        #region Implementation

        static string FormatMessage(string videoWallPresetName, string videoWallName)
        {
            // InvariantCulture keeps the message formatting the same under every server culture.
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO60204, videoWallPresetName, videoWallName);
        }
        #endregion
    }

    /// <summary>
    /// Exception thrown when trying to update Video Wall Preset so that it matches one that already exists in the system
    /// </summary>
    [Serializable]
    public class VideoWallPresetUpdateException : AdministrationSubsystemException
    {
        /// <summary>
        /// SQL error code for Video Wall Preset error update exception when video wall preset already exists
        /// </summary>
        public const int SqlErrorCode = 60205;

        #region Error Code
        /// <summary>
        /// Error for update exception when video preset already exists
        /// </summary>
        protected override int ErrorCodeDefault
        {
            get { return SqlErrorCode; }
        }
        #endregion

        #region Constructors        
        /// <summary>
        /// Error for update exception when video wall preset already exists
        /// </summary>
        public VideoWallPresetUpdateException()
            : base(VideoOS.Management.Server.Properties.VmoResources.VMO60205)
        {
        }
        #endregion

        #region Database

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ex">Corresponding DatabaseException</param>
        /// <param name="databaseError">Database Error data, containing error message, code and message parameters</param>
        [SqlError(SqlErrorCode)]
        public VideoWallPresetUpdateException(DatabaseException ex, DatabaseError databaseError)
            : this()
        {
        }
        #endregion
    }

    /// <summary>
    /// Exception thrown when trying to rename Video Wall Preset with a name that already exists in the system
    /// </summary>
    [Serializable]
    public class VideoWallPresetRenameException : AdministrationSubsystemException
    {
        /// <summary>
        /// SQL error code for Video Wall Preset error rename exception when video wall preset already exists
        /// </summary>
        public const int SqlErrorCode = 60206;

        #region Error Code
        /// <summary>
        /// Error for rename exception when video preset already exists
        /// </summary>
        protected override int ErrorCodeDefault
        {
            get { return SqlErrorCode; }
        }
        #endregion

        #region Constructors        
        ///<summary>
        /// Error thrown when attempting to rename video wall preset with the same name as an existing video wall preset
        ///</summary>
        /// <param name="videoWallPresetName">Name of the video wall preset</param>
        /// <param name="videoWallName">Name of the video wall</param>
        public VideoWallPresetRenameException(string videoWallPresetName, string videoWallName)
            : base(FormatMessage(videoWallPresetName, videoWallName))
        {
            this.MessageParameters.Add(0, new MessageParameter(0, "VideoWallPresetName", videoWallPresetName));
            this.MessageParameters.Add(1, new MessageParameter(1, "VideoWallName", videoWallName));
        }
        #endregion

        #region Database

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ex">Corresponding DatabaseException</param>
        /// <param name="databaseError">Database Error data, containing error message, code and message parameters</param>
        [SqlError(SqlErrorCode)]
        public VideoWallPresetRenameException(DatabaseException ex, DatabaseError databaseError)
            : this(DatabaseErrorExtensions.ExtractString(databaseError, "name"), DatabaseErrorExtensions.ExtractString(databaseError, "videoWallName"))
        {
        }
        #endregion

        #region Implementation

        static string FormatMessage(string videoWallPresetName, string videoWallName)
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO60206, videoWallPresetName, videoWallName);
        }
        #endregion
    }

    /// <summary>
    /// Exception thrown when trying to delete Video Wall Preset that does not exist in the system.
    /// </summary>
    [Serializable]
    public class RemoveNonExistingVideoWallPresetException : AdministrationSubsystemException
    {
        /// <summary>
        /// SQL error code for Video Wall Preset Remove Non Existing Video Wall Preset error
        /// </summary>
        public const int SqlErrorCode = 60207;

        #region Error Code
        /// <summary>
        /// Remove Non Existing Video Wall Preset error
        /// </summary>
        protected override int ErrorCodeDefault
        {
            get { return SqlErrorCode; }
        }
        #endregion

        #region Constructors        
        /// <summary>
        /// Error thrown when attempting to remove non-existing video wall preset
        /// </summary>
        public RemoveNonExistingVideoWallPresetException()
            :  base(VideoOS.Management.Server.Properties.VmoResources.VMO60207)
        {
        }
        #endregion

        #region Database
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ex">Corresponding DatabaseException</param>
        /// <param name="databaseError">Database Error data, containing error message, code and message parameters</param>
        [SqlError(SqlErrorCode)]
        public RemoveNonExistingVideoWallPresetException(DatabaseException ex, DatabaseError databaseError)
            : this()
        {
        }
        #endregion
    }

    /// <summary>
    /// This exception is thrown on failure to query Video Wall Preset because the video Wall Preset is not found.
    /// </summary>
    [Serializable]
    public class VideoWallPresetNotFoundException : AdministrationSubsystemException
    {
        /// <summary>
        /// Error code for a Video Wall Preset that is not found
        /// </summary>
        protected override int ErrorCodeDefault { get { return 61027; } }

        /// <summary>
        /// Constructor
        /// </summary>
        public VideoWallPresetNotFoundException() : base(VideoOS.Management.Server.Properties.VmoResources.VMO61027)
        {
        }
    }
}
