using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Represents a <see cref="VideoWall"/>.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "Have to match interface")]
    internal sealed class VideoWall
    {
        /// <summary>
        /// Gets or sets the id of the video wall.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Setter has to work during deserialization.")]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the name of the video wall.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Setter has to work during deserialization.")]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the description of the video wall.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Setter has to work during deserialization.")]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the date that this video wall was created.
        /// </summary>
        public DateTime CreatedDate { get; set; }

        /// <summary>
        /// Gets or sets the date and time that this video wall was last modified.
        /// </summary>
        public DateTime LastModified { get; set; }

       
        /// <summary>
        /// Gets or sets the width of the video wall.
        /// </summary>
        public double Width { get; set; }

        /// <summary>
        /// Gets or sets the height of the video wall.
        /// </summary>
        public double Height { get; set; }

        /// <summary>
        /// Gets or sets if status text will be displayed or not.
        /// </summary>
        public bool StatusText { get; set; }

       
        /// <summary>
        /// Gets or sets the title bar position.
        /// </summary>
        public TitleBar TitleBar { get; set; }

        /// <summary>
        /// Gets or sets the custom properties that are part of this video wall.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "CustomProperties have to be settable.")]
        public CustomProperty[] CustomProperties { get; set; }

        /// <summary>
        /// Queries the specified <see cref="VideoWall" />.
        /// </summary>
        /// <param name="requestContext">The context of the request.</param>
        /// <param name="videoWallId">The identifier of the video wall.</param>
        /// <returns>Returns the specified video wall or null if the video wall was not found.</returns>
        public static VideoWall QueryVideoWall(IGeminiRequestContext requestContext, string videoWallId)
        {
            // A denied read and a missing wall both surface as VideoWallNotFoundException, so
            // callers cannot learn whether a wall exists.
            Validation.CheckObjectId(ref videoWallId, "videoWallId", false);
            try
            {
                if (!requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.SmartWall, "GENERIC_READ", videoWallId))
                {
                    //Return no result - there's NO access to this SmartWall
                    throw new VideoWallNotFoundException();
                }
            }
            catch (SecurityObjectDoesNotExistException)
            {
                //Return no result - the SmartWall doesn't exist
                throw new VideoWallNotFoundException();
            }

            using (IVideoWallComponent videoWallComponent = requestContext.CreateVideoWallComponent())
            {
                return videoWallComponent.QueryVideoWall(videoWallId);
            }
        }

        /// <summary>
        /// Queries the specified <see cref="VideoWall" /> by ids.
        /// </summary>
        /// <param name="requestContext">The context of the request.</param>
        /// <param name="ids">The identifiers to query.</param>
        /// <returns>Returns the specified video walls or null if no video walls was found.</returns>
        public static VideoWall[] QueryVideoWalls(IGeminiRequestContext requestContext, string[] ids)
        {
            // Each id is validated on a copy, so any rewrite made by the validation is discarded
            // and the original ids are queried.
            foreach (string id in ids)
            {
                string validId = id;
                Validation.CheckObjectId(ref validId, "videoWallId", false);
            }
            VideoWall[] videoWallArray;
            using (IVideoWallComponent videoWallComponent = requestContext.CreateVideoWallComponent())
            {
                // Walls the caller may not read are left out rather than causing an error.
                videoWallArray = FilterVideoWallsBasedOnPermissions(requestContext, videoWallComponent.QueryVideoWallsByIds(ids));
            }
            return videoWallArray;
        }

        /// <summary>
        /// Queries all <see cref="VideoWall" /> id's.
        /// </summary>
        /// <param name="requestContext">The context of the request.</param>
        /// <returns>Returns an array of <see cref="VideoWall" /> id's.</returns>
        public static string[] QueryVideoWallIds(IGeminiRequestContext requestContext)
        {
            string[] videoWallIdArray;
            using (IVideoWallComponent videoWallComponent = requestContext.CreateVideoWallComponent())
            {
                videoWallIdArray = FilterVideoWallIdsBasedOnPermissions(requestContext, videoWallComponent.QueryVideoWallIds());
            }
            return videoWallIdArray;
        }

        /// <summary>
        /// Creates a new <see cref="VideoWall" />.
        /// </summary>
        /// <param name="requestContext">The context of the request.</param>
        /// <param name="newVideoWall">The video wall.</param>
        /// <returns>Returns the created video wall.</returns>
        public static VideoWall CreateVideoWall(IGeminiRequestContext requestContext, VideoWall newVideoWall)
        {
            // Check VideoWall license
            GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, "SmartWall");

            // Check permission to perform this action
            SecurityManagerService securityManagerService = requestContext.GetService<SecurityManagerService>();
            // This is a namespace-wide CREATE right, since no wall exists yet to check against.
            securityManagerService.CheckPermission(requestContext, SecurityNamespaceIdentifier.SmartWall, "CREATE_SMARTWALL");

            // Validate all input.
            Validation.CheckName(newVideoWall.Name, "name");
            string description = newVideoWall.Description;
            Validation.CheckDescription(ref description, "description");
            newVideoWall.Description = description;

            // The caller's id is passed through GetGuid before the insert, so the create can reuse
            // a supplied id.
            newVideoWall.Id = GeminiResourceComponent.GetGuid(newVideoWall.Id);  

            using (VideoWallComponent component = requestContext.CreateComponent<VideoWallComponent>())
            {
                component.CreateVideoWall(newVideoWall, requestContext.AuthenticatedUserSid);
                // The wall is re-read so that the event, the audit entry and the return value use
                // the stored values.
                newVideoWall = FindVideoWall(requestContext, newVideoWall.Id);
                Integration.FireVideoWallChangedEvent(requestContext, newVideoWall.Id, EventAction.Added);
            }

            using (Log.VmoLogManager vmoLogHandler = new Log.VmoLogManager(requestContext))
            {
                // new Guid throws if the stored id is not Guid text.
                vmoLogHandler.LogEntryAuditLogger.AuditVideoWallCreated(new Guid(newVideoWall.Id), newVideoWall.Name, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }
            
            return newVideoWall;
        }

        /// <summary>
        /// Updates a <see cref="VideoWall" />.
        /// </summary>
        /// <param name="requestContext">The context of the request.</param>
        /// <param name="videoWall">the video wall</param>
        /// <returns>Returns the video wall.</returns>
        public static VideoWall UpdateVideoWall(IGeminiRequestContext requestContext, VideoWall videoWall)
        {
            // Check VideoWall license
            GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, "SmartWall");

            string id = videoWall.Id;
            Validation.CheckObjectId(ref id, "videoWallId", false);

            Validation.CheckName(videoWall.Name, "name");
            string description = videoWall.Description;
            Validation.CheckDescription(ref description, "description");
            videoWall.Description = description;


            // A missing security object is reported as not found, the same way QueryVideoWall
            // reports it.
            try
            {
                // Check permission to perform this action
                requestContext.GetService<SecurityManagerService>().CheckPermission(
                    requestContext, SecurityNamespaceIdentifier.SmartWall, "GENERIC_WRITE", id);
            }
            catch (SecurityObjectDoesNotExistException)
            {
                throw new VideoWallNotFoundException();
            }

            // Initialize log
            Guid session = System.Guid.NewGuid();

            using (VideoWallComponent component = requestContext.CreateComponent<VideoWallComponent>())
            {
                component.UpdateVideoWall(videoWall, session);
                videoWall = FindVideoWall(requestContext, videoWall.Id);
                Integration.FireVideoWallChangedEvent(requestContext, videoWall.Id, EventAction.Updated);
            }

            using (Log.VmoLogManager vmoLogHandler = new Log.VmoLogManager(requestContext))
            {
                vmoLogHandler.LogSession(session, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }
            return videoWall;
        }

        /// <summary>
        /// Deletes a <see cref="VideoWall" />.
        /// </summary>
        /// <param name="requestContext">The context of the request.</param>
        /// <param name="videoWallId">the video wall id</param>
        public static void DeleteVideoWall(IGeminiRequestContext requestContext, string videoWallId)
        {
            Validation.CheckObjectId(ref videoWallId, "videoWallId", false);

            try
            {
                // Check permission to perform this action
                requestContext.GetService<SecurityManagerService>().CheckPermission(
                    requestContext, SecurityNamespaceIdentifier.SmartWall, "DELETE", videoWallId);
            }
            catch (SecurityObjectDoesNotExistException)
            {
                throw new RemoveNonExistingVideoWallException();
            }

            // Initialize log
            Guid session = System.Guid.NewGuid();

            using (VideoWallComponent component = requestContext.CreateComponent<VideoWallComponent>())
            {
                // Get ids for all monitors that belongs to this videowall.
                string[] monitorIds = VideoOS.Management.Server.Monitor.QueryMonitorIds(requestContext, videoWallId);
                component.DeleteVideoWall(videoWallId, session);
                Integration.FireVideoWallDeletedEvent(requestContext, videoWallId, monitorIds);
            }

            using (Log.VmoLogManager vmoLogHandler = new Log.VmoLogManager(requestContext))
            {
                vmoLogHandler.LogSession(session, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            } 
        }

        /// <summary>
        /// Queries the video wall Id to which the specified monitor belongs.
        /// </summary>
        /// <param name="requestContext">The context of the request.</param>
        /// <param name="monitorId">the monitor Id</param>
        /// <returns>Returns the video wall Id to which the specified monitor belongs.</returns>
        public static string GetIdFromMonitorId(IGeminiRequestContext requestContext, string monitorId)
        {
            Validation.CheckRequestContext(requestContext);

            string videoWallId;
            using (IMonitorComponent monitorComponent = requestContext.CreateMonitorComponent())
            {
                videoWallId = monitorComponent.QueryVideoWallId(monitorId);
            }

            return videoWallId;
        }

        /// <summary>
        /// Each wall is paired with its id so the filter can check GENERIC_READ per wall.
        /// </summary>
        private static VideoWall[] FilterVideoWallsBasedOnPermissions(IGeminiRequestContext requestContext, VideoWall[] videoWallArray)
        {
            return SecurityFilterUtilities.FilterItems(
                requestContext,
                SecurityNamespaceIdentifier.SmartWall,
                "GENERIC_READ",
                videoWallArray.Select(v => (v, v.Id))).ToArray();
        }

        private static string[] FilterVideoWallIdsBasedOnPermissions(IGeminiRequestContext requestContext, string[] videoWallIdArray)
        {
            return SecurityFilterUtilities.FilterItems(
                requestContext,
                SecurityNamespaceIdentifier.SmartWall,
                "GENERIC_READ",
                videoWallIdArray.Select(id => (id, id))).ToArray();
        }

        /// <summary>
        /// Neither a permission check nor disposal of the component is done here. Callers check
        /// permissions first.
        /// </summary>
        private static VideoWall FindVideoWall(IGeminiRequestContext requestContext, string videoWallId)
        {
            return requestContext.CreateVideoWallComponent().QueryVideoWall(videoWallId);
        }
    }
}
