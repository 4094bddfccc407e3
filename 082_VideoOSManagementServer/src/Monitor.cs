/*
 * Holds one monitor's stored fields and provides the static server operations that read, create,
 * update, delete and fill monitors on a video wall. Access to a monitor is decided by the
 * SmartWall security object of its video wall, never by the monitor itself, so most methods first
 * find the owning wall and then check rights on it. Write and view operations then call a database
 * component, fire an Integration event, re-read the monitor for its new timestamps and log a
 * session under a Guid that was also given to the component. Read queries hand back only the
 * monitors whose walls allow GENERIC_READ.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;

using VideoOS.Utilities.Database;
using VideoOS.Common.ServerLog;
using VideoOS.Common.ServerLog.Helper;
using VideoOS.Common.SharedTimeProfile.TimeProfiles;
using VideoOS.Common.SharedTimeProfile.TimeWindows;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Database;
using VideoOS.Management.Server.Database.Databases;
using VideoOS.Management.Server.Exceptions;
using VideoOS.Management.Server.Execution;
using VideoOS.Management.Server.Log;
using VideoOS.Management.Server.Properties;
using VideoOS.Management.Server.Webservice.GeminiService;
using VideoOS.Management.Server.Webservice.GeminiService.SmartWallUpdateMessages;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Holds information about a monitor
    /// </summary>
    public sealed class Monitor
    {
        /// <summary>
        /// DB ID
        /// </summary>
        internal string Id { get; set; }

        /// <summary>
        /// Name of monitor
        /// </summary>
        internal string Name { get; set; }

        /// <summary>
        /// Description of monitor
        /// </summary>
        internal string Description { get; set; }

        /// <summary>
        /// ID of the monitor's view
        /// </summary>
        internal string ViewId { get; set; }

        /// <summary>
        /// Size of the monitor
        /// </summary>
        internal float MonitorSize { get; set; }

        /// <summary>
        /// X location of monitor
        /// </summary>
        internal double LocationX { get; set; }

        /// <summary>
        /// Y location of monitor
        /// </summary>
        internal double LocationY { get; set; }

        /// <summary>
        /// Aspect ratio between X and Y
        /// </summary>
        internal AspectRatio AspectRatio { get; set; }

        /// <summary>
        /// How to handle new elements
        /// </summary>
        internal ElementInsertionMethod InsertionMethod { get; set; }

        /// <summary>
        /// How to handle no layout case
        /// </summary>
        internal PresetLayoutMethod NoLayout { get; set; }

        /// <summary>
        /// How to handle empty view items
        /// </summary>
        internal PresetLayoutMethod EmptyViewItems { get; set; }

        /// <summary>
        /// Pairs of Key/Value holding custom properties - e.g. integration plugins may use
        /// </summary>
        internal CustomProperty[] CustomProperties { get; set; }

        /// <summary>
        /// Date time this monitor was created
        /// </summary>
        internal DateTime CreatedDate { get; set; }

        /// <summary>
        /// Date time this monitor was last modified
        /// </summary>
        internal DateTime LastModified { get; set; }

        /// <summary>
        /// Id of the Video Wall
        /// </summary>
        internal string VideoWallId { get; set; }

        /// <summary>
        /// State of the Monitor
        /// </summary>
        internal string MonitorState { get; set; }

        /// <summary>
        /// Query for monitors by specifying the SQL IDs
        /// </summary>
        /// <param name="requestContext">
        /// Indicates current user, client machine and time.
        /// </param>
        /// <param name="monitorIds">Array of Monitor ID</param>
        /// <returns>The matching Monitors</returns>
        internal static Monitor[] QueryMonitorsByIds(IGeminiRequestContext requestContext, string[] monitorIds)
        {
            // Stays unassigned until the component's result has passed the permission filter.
            Monitor[] returnValue;
            // The component is disposed when the block ends, but the filter has already built a
            // new array by then, so the result does not depend on the open component.
            using (IMonitorComponent component = requestContext.CreateMonitorComponent())
            {
                // Monitors are kept or dropped one by one by their VideoWallId, so asking for ids
                // on two walls can return only those on the wall the caller may read.
                returnValue = FilterMonitorsBasedOnPermissions(requestContext, component.QueryMonitorsByIds(monitorIds));
            }

            // Ids that match no monitor are not reported; the result is just shorter than
            // monitorIds.
            return returnValue;
        }

        /// <summary>
        /// Query for monitor IDs by video wall id
        /// </summary>
        /// <param name="requestContext">Contains session information about the requesting client</param>
        /// <param name="videoWallId">The ID of the video wall ID to query for matching monitor IDs</param>
        /// <returns>The IDs of the video wall's monitors</returns>
        internal static string[] QueryMonitorIds(IGeminiRequestContext requestContext, string videoWallId)
        {
            // Starts as an empty array, so a caller without GENERIC_READ on the wall gets the same
            // empty result as for a wall that has no monitors, with no exception.
            var returnValue = new string[] { };
            // Read rights are checked on the wall before the database is touched, so a denied
            // request opens no component.
            if (requestContext.GetSecurityManagerService().HasObjectPermission(
                    requestContext,
                    SecurityNamespaceIdentifier.SmartWall,
                    "GENERIC_READ",
                    videoWallId))
            {
                using (IMonitorComponent component = requestContext.CreateMonitorComponent())
                {
                    // Replaces the empty default only when the permission check passed.
                    returnValue = component.QueryMonitorIds(videoWallId);
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Get Monitor by id.
        /// </summary>
        /// <param name="requestContext">Contains session information about the requesting client</param>
        /// <param name="monitorId">The monitor id (SQL row id)</param>
        /// <returns>description of the requested monitor</returns>
        internal static Monitor QueryMonitor(IGeminiRequestContext requestContext, string monitorId)
        {
            // Validation takes the id by ref and may adjust it before it reaches the query.
            Validation.CheckObjectId(ref monitorId, "monitorId", false);

            Monitor monitor;
            using (IMonitorComponent component = requestContext.CreateMonitorComponent())
            {
                // May return null when no row matches; the check below handles that before
                // VideoWallId is read.
                monitor = component.QueryMonitor(monitorId);
                // A missing monitor and a monitor whose wall the caller may not read both end in
                // the same MonitorNotFoundException, so the caller cannot tell the two cases
                // apart. The || stops early, so monitor.VideoWallId is never read on a null
                // monitor.
                if (monitor == null ||
                    !requestContext.GetSecurityManagerService()
                        .HasObjectPermission(
                            requestContext,
                            SecurityNamespaceIdentifier.SmartWall,
                            "GENERIC_READ",
                            monitor.VideoWallId))
                {
                    // Thrown inside the using block; the component is still disposed as the
                    // exception leaves it.
                    throw new MonitorNotFoundException();
                }
            }

            // Reached only with a non-null monitor the caller may read.
            return monitor;
        }

        /// <summary>
        /// Create a new Monitor
        /// </summary>
        /// <param name="requestContext">
        /// Indicates current user, client machine and time.
        /// </param>
        /// <param name="videoWallId">The video wall assigned to the new Monitor</param>
        /// <param name="newMonitor">Description of the new Monitor</param>
        /// <returns>Description of created monitor</returns>
        internal static Monitor CreateMonitor(IGeminiRequestContext requestContext, string videoWallId, Monitor newMonitor)
        {
            // The license check comes before validation, so an unlicensed caller gets the license
            // error even for invalid input.
            GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, "SmartWall");

            // The incoming Id is replaced by what GetGuid returns for it, and that value is the
            // one used for the insert, the re-read and the event below.
            newMonitor.Id = GeminiResourceComponent.GetGuid(newMonitor.Id);

            // One Guid per call, passed both to the component's insert and to LogSession
            // afterwards.
            Guid sessionId = Guid.NewGuid();

            // The wall id is validated by ref and the adjusted value is used for the permission
            // check and the insert.
            Validation.CheckObjectId(ref videoWallId, "videoWallId", false);

            Validation.CheckName(newMonitor.Name, "name");

            // A property cannot be passed by ref, so the description goes through a local and the
            // possibly changed value is written back to the monitor.
            string tempDescription = newMonitor.Description;
            Validation.CheckDescription(ref tempDescription, "description");
            newMonitor.Description = tempDescription;
            // All field checks run before any permission or database work, so bad input fails
            // without touching storage.
            Validation.CheckAspectRatio(newMonitor.AspectRatio, "aspectRatio");
            Validation.CheckElementInsertionMethod(newMonitor.InsertionMethod, "insertionMethod");
            Validation.CheckPresetLayoutMethod(newMonitor.NoLayout, "noLayout");
            Validation.CheckPresetLayoutMethod(newMonitor.EmptyViewItems, "emptyViewItems");

            try
            {
                // Creating a monitor needs GENERIC_WRITE on the target wall, not on any monitor.
                requestContext.GetService<SecurityManagerService>().CheckPermission(
                    requestContext,
                    SecurityNamespaceIdentifier.SmartWall,
                    "GENERIC_WRITE",
                    videoWallId);
            }
            catch (SecurityObjectDoesNotExistException)
            {
                // Here a missing security object means the wall does not exist, so it becomes
                // VideoWallNotFoundException instead of a monitor error.
                throw new VideoWallNotFoundException();
            }

            using (MonitorComponent component = requestContext.CreateComponent<MonitorComponent>())
            {
                // The component is created with CreateComponent<MonitorComponent>, not
                // CreateMonitorComponent, because CreateMonitor is called on the concrete type
                // here.
                component.CreateMonitor(
                    videoWallId,
                    newMonitor,
                    sessionId
                );

                // Query Monitor again for generated timestamp
                newMonitor = FindMonitor(requestContext, newMonitor.Id);

                // The Added event carries the id from the re-read monitor and the wall id given by
                // the caller.
                Integration.FireMonitorChanged(requestContext, newMonitor.Id, videoWallId, EventAction.Added);
            }

            // Logging session
            using (VmoLogManager logManager = new VmoLogManager(requestContext))
            {
                // Runs only after the component block completes, so a failed insert leaves no
                // session log entry.
                logManager.LogSession(
                    sessionId,
                    requestContext.UserDomainAccountName,
                    requestContext.RemoteIPAddress);
            }

            // The returned object is the re-read row, not the object passed in.
            return newMonitor;
        }

        /// <summary>
        /// Update monitor.
        /// </summary>
        /// <param name="requestContext">
        /// Indicates current user, client machine and time.
        /// </param>
        /// <param name="monitor">Description of the Monitor</param>
        /// <returns>Description of updated monitor</returns>
        internal static Monitor UpdateMonitor(IGeminiRequestContext requestContext, Monitor monitor)
        {
            // Same order as create: license first, then field validation, then the permission
            // check.
            GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, "SmartWall");

            // Shared by the update call and the session log below.
            Guid sessionId = Guid.NewGuid();

            // The id goes through a local because properties cannot be passed by ref; the calls
            // below go on using monitor.Id.
            string tempMonitorId = monitor.Id;
            Validation.CheckObjectId(ref tempMonitorId, "monitorId", false);

            Validation.CheckName(monitor.Name, "name");

            string tempDescription = monitor.Description;
            Validation.CheckDescription(ref tempDescription, "description");
            monitor.Description = tempDescription;

            // Unlike create, an update must name a view, since viewId is validated with the same
            // not-optional flag as the monitor id.
            string viewId = monitor.ViewId;
            Validation.CheckObjectId(ref viewId, "viewId", false);

            Validation.CheckAspectRatio(monitor.AspectRatio, "aspectRatio");
            Validation.CheckElementInsertionMethod(monitor.InsertionMethod, "insertionMethod");
            Validation.CheckPresetLayoutMethod(monitor.NoLayout, "noLayout");
            Validation.CheckPresetLayoutMethod(monitor.EmptyViewItems, "emptyViewItems");

            // MonitorState is checked only on update; create does not validate it.
            Validation.CheckMonitorState(monitor.MonitorState, "MonitorState");

            using (MonitorComponent component = requestContext.CreateComponent<MonitorComponent>())
            {
                // The wall comes from storage, not from monitor.VideoWallId sent by the caller, so
                // write rights are checked on the wall the monitor really belongs to.
                string videowallId = component.QueryVideoWallId(monitor.Id);

                // A null or empty wall id is taken to mean the monitor row does not exist.
                if (string.IsNullOrEmpty(videowallId))
                {
                    throw new MonitorNotFoundException();
                }

                try
                {
                    // GENERIC_WRITE on the stored wall is needed to change any of the monitor's
                    // fields.
                    requestContext.GetService<SecurityManagerService>().CheckPermission(
                        requestContext,
                        SecurityNamespaceIdentifier.SmartWall,
                        "GENERIC_WRITE",
                        videowallId);
                }
                catch (SecurityObjectDoesNotExistException)
                {
                    // Unlike create, a missing security object is reported as a missing monitor,
                    // because the wall id here was derived from the monitor.
                    throw new MonitorNotFoundException();
                }

                // Stores the caller's object as given, including the validated description written
                // back above.
                component.UpdateMonitor(monitor, sessionId);

                // Query monitor again for generated timestamp
                monitor = FindMonitor(requestContext, monitor.Id);

                // The Updated event uses the wall id read from storage before the update.
                Integration.FireMonitorChanged(requestContext, monitor.Id, videowallId, EventAction.Updated);
            }

            // Logging session
            using (VmoLogManager logManager = new VmoLogManager(requestContext))
            {
                // Logged only if every step above succeeded.
                logManager.LogSession(
                    sessionId,
                    requestContext.UserDomainAccountName,
                    requestContext.RemoteIPAddress);
            }

            // Returns the re-read row with the timestamp the database set.
            return monitor;
        }

        /// <summary>
        /// Delete monitor.
        /// </summary>
        /// <param name="requestContext">
        /// Indicates current user, client machine and time.
        /// </param>
        /// <param name="monitorId">Monitor ID to delete</param>
        internal static void DeleteMonitor(IGeminiRequestContext requestContext, string monitorId)
        {
            // Generated before the lookup and passed to the delete as a string.
            Guid sessionId = Guid.NewGuid();

            using (MonitorComponent component = requestContext.CreateComponent<MonitorComponent>())
            {
                // The owning wall is read first, because after deletion it could no longer be
                // found for the permission check or the event.
                string videowallId = component.QueryVideoWallId(monitorId);

                if (string.IsNullOrEmpty(videowallId))
                {
                    throw new MonitorNotFoundException();
                }

                try
                {
                    // Deleting needs GENERIC_WRITE on the owning wall, as update does.
                    requestContext.GetService<SecurityManagerService>().CheckPermission(
                        requestContext,
                        SecurityNamespaceIdentifier.SmartWall,
                        "GENERIC_WRITE",
                        videowallId);
                }
                catch (SecurityObjectDoesNotExistException)
                {
                    throw new MonitorNotFoundException();
                }

                // The delete runs only after the wall lookup and the permission check have both
                // passed.
                component.DeleteMonitor(monitorId, sessionId.ToString());
                // The Deleted event uses the ids captured before the row was removed.
                Integration.FireMonitorChanged(requestContext, monitorId, videowallId, EventAction.Deleted);
            }

            // Logging session
            using (VmoLogManager logManager = new VmoLogManager(requestContext))
            {
                logManager.LogSession(
                    sessionId,
                    requestContext.UserDomainAccountName,
                    requestContext.RemoteIPAddress);
            }
        }

        /// <summary>
        /// Apply a layout to a monitor.
        /// </summary>
        /// <param name="requestContext">
        /// Indicates current user, client machine and time.
        /// </param>
        /// <param name="monitorId">Monitor ID to apply layout to</param>
        /// <param name="layoutId">Layout ID to apply to Monitor</param>
        /// <returns>Updated monitor with new cameras</returns>
        internal static Monitor ApplyLayout(IGeminiRequestContext requestContext, string monitorId, string layoutId)
        {
            // Every view-changing method below starts with this SmartWall license check.
            GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, "SmartWall");

            Guid sessionId = Guid.NewGuid();

            // Both ids are validated by ref before any lookup, so a bad layout id fails even when
            // the monitor exists.
            Validation.CheckObjectId(ref monitorId, "monitorId", false);
            Validation.CheckObjectId(ref layoutId, "layoutId", false);

            Monitor monitor;
            string videoWallId;
            // The MonitorComponent is created and disposed around the lookup, while FindMonitor
            // opens its own component for the actual query.
            using (requestContext.CreateComponent<MonitorComponent>())
            {
                // Reads the stored monitor so that its VideoWallId, not a value sent by the
                // caller, decides the permission.
                monitor = FindMonitor(requestContext, monitorId);
                if (monitor == null)
                {
                    throw new MonitorNotFoundException();
                }

                // Kept outside the monitor object so it stays available for the checks and the
                // event after the block.
                videoWallId = monitor.VideoWallId;
            }

            try
            {
                // OPERATE is checked twice: first as a plain permission, then against its time
                // profile, and both must pass before the view is changed.
                requestContext.GetService<SecurityManagerService>().CheckPermission(
                    requestContext,
                    SecurityNamespaceIdentifier.SmartWall,
                    "OPERATE",
                    videoWallId);

                requestContext.GetService<SecurityManagerService>().CheckTimeBasedPermission(
                    requestContext,
                    SecurityNamespaceIdentifier.SmartWall,
                    "OPERATE",
                    videoWallId);
            }
            catch (SecurityObjectDoesNotExistException)
            {
                // Either check may find no security object for the wall, which is reported as a
                // missing monitor.
                throw new MonitorNotFoundException();
            }

            using (VideoWallFunctionalityComponent component = requestContext.CreateComponent<VideoWallFunctionalityComponent>())
            {
                // Gets the monitor read before the permission checks, including its ViewId,
                // together with the session Guid.
                component.ApplyLayoutToMonitorView(monitor, layoutId, sessionId);
                // A view event, not a monitor event, is fired, and it carries the view id as well
                // as the monitor and wall ids.
                Integration.FireMonitorViewChanged(requestContext, monitor.ViewId, monitor.Id, videoWallId, EventAction.Updated);
            }

            using (requestContext.CreateComponent<MonitorComponent>())
            {
                // Queries again for timestamp.
                monitor = FindMonitor(requestContext, monitorId);
            }

            // Logging session
            using (VmoLogManager logManager = new VmoLogManager(requestContext))
            {
                // Uses the same Guid that went to the layout call.
                logManager.LogSession(
                    sessionId,
                    requestContext.UserDomainAccountName,
                    requestContext.RemoteIPAddress);
            }

            // Returns the state read after the layout was applied.
            return monitor;
        }

        /// <summary>
        /// Apply cameras to a monitor.
        /// </summary>
        /// <param name="requestContext">
        /// Indicates current user, client machine and time.
        /// </param>
        /// <param name="monitorId">Monitor ID to apply to</param>
        /// <param name="cameras">Camera Id's to apply to Monitor</param>
        /// <param name="cameraGroups">Camera Group Id's to apply to Monitor</param>
        /// <param name="fromPosition">Camera position</param>
        /// <returns>Updated monitor with new cameras</returns>
        internal static Monitor ApplyCamerasToMonitorView(
            IGeminiRequestContext requestContext,
            string monitorId,
            string[] cameras,
            string[] cameraGroups,
            int fromPosition)
        {
            // Follows the same sequence as ApplyLayout: license, id check, lookup, OPERATE checks,
            // change, event, re-read, log.
            GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, "SmartWall");

            Monitor monitor;
            Guid sessionId = Guid.NewGuid();

            // Only monitorId is validated here; cameras, cameraGroups and fromPosition go to the
            // component as received.
            Validation.CheckObjectId(ref monitorId, "monitorId", false);

            string videoWallId;
            using (requestContext.CreateComponent<MonitorComponent>())
            {
                // Null means no stored monitor, which ends the call before any permission check.
                monitor = FindMonitor(requestContext, monitorId);
                if (monitor == null)
                {
                    throw new MonitorNotFoundException();
                }

                videoWallId = monitor.VideoWallId;
            }

            try
            {
                // Plain OPERATE on the wall must pass before the time-based check runs.
                requestContext.GetService<SecurityManagerService>().CheckPermission(
                    requestContext,
                    SecurityNamespaceIdentifier.SmartWall,
                    "OPERATE",
                    videoWallId);

                requestContext.GetService<SecurityManagerService>().CheckTimeBasedPermission(
                    requestContext,
                    SecurityNamespaceIdentifier.SmartWall,
                    "OPERATE",
                    videoWallId);
            }
            catch (SecurityObjectDoesNotExistException)
            {
                throw new MonitorNotFoundException();
            }

            using (VideoWallFunctionalityComponent component = requestContext.CreateComponent<VideoWallFunctionalityComponent>())
            {
                // fromPosition and both id arrays are handed on unchanged to the component, which
                // places the cameras in the view.
                component.ApplyCamerasToMonitorView(monitor, cameras, cameraGroups, fromPosition, sessionId);
                Integration.FireMonitorViewChanged(requestContext, monitor.ViewId, monitor.Id, videoWallId, EventAction.Updated);
            }

            using (requestContext.CreateComponent<MonitorComponent>())
            {
                //Queries again for timestamp.
                monitor = FindMonitor(requestContext, monitor.Id);
            }

            // Logging session
            using (VmoLogManager logManager = new VmoLogManager(requestContext))
            {
                // Uses the Guid given to the camera call.
                logManager.LogSession(
                    sessionId,
                    requestContext.UserDomainAccountName,
                    requestContext.RemoteIPAddress);
            }

            return monitor;
        }

        /// <summary>
        /// Apply cameras and layout to a monitors view.
        /// </summary>
        /// <param name="requestContext">
        /// Indicates current user, client machine and time.
        /// </param>
        /// <param name="monitorId">Monitor ID to apply to</param>
        /// <param name="cameras">Camera Id's to apply to Monitor</param>
        /// <param name="cameraGroups">Camera group Id's to apply to Monitor</param>
        /// <param name="fromPosition">Camera position</param>
        /// <param name="layoutId">Layout Id</param>
        /// <returns>Updated monitor with new cameras</returns>
        internal static Monitor ApplyCamerasAndLayoutToMonitorView(
            IGeminiRequestContext requestContext,
            string monitorId,
            string[] cameras,
            string[] cameraGroups,
            int fromPosition,
            string layoutId)
        {
            // Combines the camera and layout paths of the two methods above into one component
            // call with one session Guid.
            GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, "SmartWall");

            Monitor monitor;
            Guid sessionId = Guid.NewGuid();

            // Only monitorId is validated here; layoutId and the camera arrays are passed on as
            // received.
            Validation.CheckObjectId(ref monitorId, "monitorId", false);

            string videoWallId;
            using (requestContext.CreateComponent<MonitorComponent>())
            {
                monitor = FindMonitor(requestContext, monitorId);
                if (monitor == null)
                {
                    throw new MonitorNotFoundException();
                }

                videoWallId = monitor.VideoWallId;
            }

            try
            {
                // Same two OPERATE checks as the other view operations.
                requestContext.GetService<SecurityManagerService>().CheckPermission(
                    requestContext,
                    SecurityNamespaceIdentifier.SmartWall,
                    "OPERATE",
                    videoWallId);

                requestContext.GetService<SecurityManagerService>().CheckTimeBasedPermission(
                    requestContext,
                    SecurityNamespaceIdentifier.SmartWall,
                    "OPERATE",
                    videoWallId);
            }
            catch (SecurityObjectDoesNotExistException)
            {
                throw new MonitorNotFoundException();
            }

            using (VideoWallFunctionalityComponent component = requestContext.CreateComponent<VideoWallFunctionalityComponent>())
            {
                // Layout and cameras are applied in a single component call, and a single view
                // event follows.
                component.ApplyCamerasAndLayoutToMonitorView(
                    monitor,
                    cameras,
                    cameraGroups,
                    fromPosition,
                    layoutId,
                    sessionId);

                // One Updated event covers both the layout and the camera change.
                Integration.FireMonitorViewChanged(requestContext, monitor.ViewId, monitor.Id, videoWallId, EventAction.Updated);
            }

            using (requestContext.CreateComponent<MonitorComponent>())
            {
                //Queries again for timestamp.
                monitor = FindMonitor(requestContext, monitor.Id);
            }

            // Logging session
            using (VmoLogManager logManager = new VmoLogManager(requestContext))
            {
                // A single session entry is logged for the combined change.
                logManager.LogSession(
                    sessionId,
                    requestContext.UserDomainAccountName,
                    requestContext.RemoteIPAddress);
            }

            return monitor;
        }

        /// <summary>
        /// Apply view item xml strings to a monitors view.
        /// </summary>
        /// <param name="requestContext">
        /// Indicates current user, client machine and time.
        /// </param>
        /// <param name="monitorId">Monitor ID to apply to</param>
        /// <param name="viewItemXmls">View item xml's to apply to the monitor</param>
        /// <param name="fromPosition">Camera position</param>
        /// <returns>Updated monitor with new cameras</returns>
        internal static Monitor ApplyViewItemXmlsToMonitorView(
            IGeminiRequestContext requestContext,
            string monitorId,
            string[] viewItemXmls,
            int fromPosition)
        {
            // Same flow as the camera method, but the view items arrive as XML strings.
            GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, "SmartWall");

            Monitor monitor;
            Guid sessionId = Guid.NewGuid();

            // The XML strings are not validated here; they go straight to the component.
            Validation.CheckObjectId(ref monitorId, "monitorId", false);

            string videoWallId;
            using (requestContext.CreateComponent<MonitorComponent>())
            {
                // The stored monitor supplies both the wall for the permission checks and the
                // ViewId for the event.
                monitor = FindMonitor(requestContext, monitorId);
                if (monitor == null)
                {
                    throw new MonitorNotFoundException();
                }

                videoWallId = monitor.VideoWallId;
            }

            try
            {
                // Plain OPERATE, then its time-based form, on the owning wall.
                requestContext.GetService<SecurityManagerService>().CheckPermission(
                    requestContext,
                    SecurityNamespaceIdentifier.SmartWall,
                    "OPERATE",
                    videoWallId);

                requestContext.GetService<SecurityManagerService>().CheckTimeBasedPermission(
                    requestContext,
                    SecurityNamespaceIdentifier.SmartWall,
                    "OPERATE",
                    videoWallId);
            }
            catch (SecurityObjectDoesNotExistException)
            {
                throw new MonitorNotFoundException();
            }

            using (VideoWallFunctionalityComponent component = requestContext.CreateComponent<VideoWallFunctionalityComponent>())
            {
                // The component's method is named ApplyViewItemsToMonitorView; it receives the raw
                // XML array and the start position.
                component.ApplyViewItemsToMonitorView(monitor, viewItemXmls, fromPosition, sessionId);
                Integration.FireMonitorViewChanged(requestContext, monitor.ViewId, monitor.Id, videoWallId, EventAction.Updated);
            }

            using (requestContext.CreateComponent<MonitorComponent>())
            {
                //Queries again for timestamp.
                monitor = FindMonitor(requestContext, monitor.Id);
            }

            // Logging session
            using (VmoLogManager logManager = new VmoLogManager(requestContext))
            {
                // Logged with the Guid passed to the component.
                logManager.LogSession(
                    sessionId,
                    requestContext.UserDomainAccountName,
                    requestContext.RemoteIPAddress);
            }

            return monitor;
        }

        /// <summary>
        /// Apply monitor state
        /// </summary>
        /// <param name="requestContext">
        /// Indicates current user, client machine and time.
        /// </param>
        /// <param name="monitorId">Monitor ID to apply to</param>
        /// <param name="xmlState">The state in xml format</param>
        internal static void ApplyMonitorStateToMonitor(IGeminiRequestContext requestContext, string monitorId, string xmlState)
        {
            // Changes the stored state of the monitor itself rather than its view, and returns
            // nothing.
            GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, "SmartWall");

            // monitorId is validated, but xmlState is passed to storage as received.
            Validation.CheckObjectId(ref monitorId, "monitorId", false);

            Monitor monitor;
            string videoWallId;
            // This time the named component is used for the state write, while FindMonitor still
            // opens its own component for the lookup.
            using (MonitorComponent component = requestContext.CreateComponent<MonitorComponent>())
            {
                monitor = FindMonitor(requestContext, monitorId);
                if (monitor == null)
                {
                    throw new MonitorNotFoundException();
                }

                videoWallId = monitor.VideoWallId;
                try
                {
                    // Only the time-based PLAYBACK permission is checked here; there is no
                    // separate plain permission check as the OPERATE methods have.
                    requestContext.GetService<SecurityManagerService>().CheckTimeBasedPermission(
                        requestContext,
                        SecurityNamespaceIdentifier.SmartWall,
                        "PLAYBACK",
                        videoWallId);
                }
                catch (SecurityObjectDoesNotExistException)
                {
                    // A wall with no security object is reported as a missing monitor.
                    throw new MonitorNotFoundException();
                }

                // Writes the XML state for the validated monitor id; no session Guid is created or
                // passed for this change.
                component.UpdateMonitorState(monitorId, xmlState);
            }

            // Fired after the component is disposed, and as a monitor change rather than a view
            // change; no session log follows.
            Integration.FireMonitorChanged(requestContext, monitor.Id, videoWallId, EventAction.Updated);
        }

        /// <summary>
        /// Applies a text message and a layout to the monitor's view and returns the monitor as
        /// re-read afterwards; it follows the OPERATE flow of the methods above but calls
        /// FindMonitor directly rather than inside a MonitorComponent block.
        /// </summary>
        internal static Monitor ApplyTextAndLayoutToMonitorView(
            IGeminiRequestContext requestContext,
            string monitorId,
            string messageToDisplay,
            int fromPosition,
            string layoutId)
        {
            GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, "SmartWall");

            Monitor monitor;
            Guid sessionId = Guid.NewGuid();

            Validation.CheckObjectId(ref monitorId, "monitorId", false);

            // FindMonitor opens and disposes its own component, so no outer component is needed
            // for the lookup.
            monitor = FindMonitor(requestContext, monitorId);
            if (monitor == null)
            {
                throw new MonitorNotFoundException();
            }

            string videoWallId = monitor.VideoWallId;
            try
            {
                // The service is fetched once and used for both checks.
                var securityManagerService = requestContext.GetService<SecurityManagerService>();

                // Plain OPERATE on the owning wall must pass before the time-based check.
                securityManagerService.CheckPermission(
                    requestContext,
                    SecurityNamespaceIdentifier.SmartWall,
                    "OPERATE",
                    videoWallId);

                securityManagerService.CheckTimeBasedPermission(
                    requestContext,
                    SecurityNamespaceIdentifier.SmartWall,
                    "OPERATE",
                    videoWallId);
            }
            catch (SecurityObjectDoesNotExistException)
            {
                throw new MonitorNotFoundException();
            }

            using (VideoWallFunctionalityComponent component = requestContext.CreateComponent<VideoWallFunctionalityComponent>())
            {
                // messageToDisplay, fromPosition and layoutId go to the component as received;
                // only monitorId was validated above.
                component.ApplyTextAndLayoutToMonitorView(monitor, messageToDisplay, fromPosition, layoutId, sessionId);
                Integration.FireMonitorViewChanged(requestContext, monitor.ViewId, monitor.Id, videoWallId, EventAction.Updated);
            }

            // The re-read picks up the timestamps the database set during the change.
            monitor = FindMonitor(requestContext, monitor.Id);

            // Logging session
            using (VmoLogManager logManager = new VmoLogManager(requestContext))
            {
                // Logged with the same Guid given to the component.
                logManager.LogSession(
                    sessionId,
                    requestContext.UserDomainAccountName,
                    requestContext.RemoteIPAddress);
            }

            return monitor;
        }

        /// <summary>
        /// Remove cameras from a monitor.
        /// </summary>
        /// <param name="requestContext">
        /// Indicates current user, client machine and time.
        /// </param>
        /// <param name="monitorId">Monitor ID to remove from</param>
        /// <param name="cameras">Camera Id's to remove from Monitor</param>
        /// <param name="cameraGroups">Camera Group Id's to remove from Monitor</param>
        internal static void RemoveCamerasFromMonitorView(IGeminiRequestContext requestContext, string monitorId, string[] cameras, string[] cameraGroups)
        {
            // Same checks as the apply methods, but this method returns nothing, so the monitor is
            // not read again after the change.
            GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, "SmartWall");

            Monitor monitor;
            Guid sessionId = Guid.NewGuid();

            // The camera and group id arrays are not validated here.
            Validation.CheckObjectId(ref monitorId, "monitorId", false);

            string videoWallId;
            using (requestContext.CreateComponent<MonitorComponent>())
            {
                // Read only to get the owning wall and the ViewId used by the event.
                monitor = FindMonitor(requestContext, monitorId);
                if (monitor == null)
                {
                    throw new MonitorNotFoundException();
                }

                videoWallId = monitor.VideoWallId;
            }

            try
            {
                // Removing cameras needs the same OPERATE rights as adding them.
                requestContext.GetService<SecurityManagerService>().CheckPermission(
                    requestContext,
                    SecurityNamespaceIdentifier.SmartWall,
                    "OPERATE",
                    videoWallId);

                requestContext.GetService<SecurityManagerService>().CheckTimeBasedPermission(
                    requestContext,
                    SecurityNamespaceIdentifier.SmartWall,
                    "OPERATE",
                    videoWallId);
            }
            catch (SecurityObjectDoesNotExistException)
            {
                throw new MonitorNotFoundException();
            }

            using (VideoWallFunctionalityComponent component = requestContext.CreateComponent<VideoWallFunctionalityComponent>())
            {
                // The component removes the listed cameras and groups from the monitor's view
                // under this session Guid.
                component.RemoveCamerasFromMonitorView(monitor, cameras, cameraGroups, sessionId);
                // The view event is fired even though the caller receives no result.
                Integration.FireMonitorViewChanged(requestContext, monitor.ViewId, monitor.Id, videoWallId, EventAction.Updated);
            }

            // Logging session
            using (VmoLogManager logManager = new VmoLogManager(requestContext))
            {
                // Logged only after the removal and the event have succeeded.
                logManager.LogSession(
                    sessionId,
                    requestContext.UserDomainAccountName,
                    requestContext.RemoteIPAddress);
            }
        }

        /// <summary>
        /// Passes the preset id straight to the component and returns its answer, with no
        /// validation or permission check in this method.
        /// </summary>
        internal static string GetIdFromPreset(IGeminiRequestContext requestContext, string monitorPresetId)
        {
            string returnValue;
            // The component is disposed once the single query has returned.
            using (IMonitorComponent component = requestContext.CreateMonitorComponent())
            {
                returnValue = component.QueryMonitorIdFromPreset(monitorPresetId);
            }

            return returnValue;
        }

        /// <summary>
        /// Opens a fresh component for each lookup and returns whatever QueryMonitor gives, null
        /// included, so each caller does its own null check.
        /// </summary>
        private static Monitor FindMonitor(IGeminiRequestContext requestContext, string monitorId)
        {
            using (IMonitorComponent component = requestContext.CreateMonitorComponent())
            {
                // Returning inside using still disposes the component after the value has been
                // taken.
                return component.QueryMonitor(monitorId);
            }
        }

        /// <summary>
        /// Keeps the input order and drops each monitor whose wall lacks GENERIC_READ; for monitors
        /// on walls A, B, A with read access to A only, the first and third are returned.
        /// </summary>
        private static Monitor[] FilterMonitorsBasedOnPermissions(IGeminiRequestContext requestContext, Monitor[] monitorArray)
        {
            var returnList = new List<Monitor>();
            // A null array would make foreach throw a NullReferenceException, so callers must pass
            // an array, which may be empty.
            foreach (Monitor monitor in monitorArray)
            {
                // Permission is checked once per monitor, so several monitors on the same wall
                // cause repeated checks for that wall.
                if (!requestContext.GetSecurityManagerService()
                        .HasObjectPermission(
                            requestContext,
                            SecurityNamespaceIdentifier.SmartWall,
                            "GENERIC_READ",
                            monitor.VideoWallId))
                {
                    continue;
                }

                returnList.Add(monitor);
            }

            // Returns a new array, so later changes to it do not touch the component's result.
            return returnList.ToArray();
        }

        /// <summary>
        /// Query for monitors by specifying their video wall ids
        /// </summary>
        /// <param name="requestContext">Contains session information about the requesting client</param>
        /// <param name="videoWallIds">Matching monitors</param>
        /// <returns>Returns the matching monitors</returns>
        internal static IEnumerable<Monitor> QueryMonitorsByVideoWallIds(IGeminiRequestContext requestContext, string[] videoWallIds)
        {
            // An empty id list returns an empty result without opening a component.
            if (videoWallIds.Length == 0)
            {
                return Array.Empty<Monitor>();
            }

            // The result is filtered and copied into an array before the component is disposed on
            // return.
            using (IMonitorComponent component = requestContext.CreateMonitorComponent())
            {
                // Each wall id must parse as a Guid; Guid.Parse throws a FormatException on the
                // first one that does not, before any query runs.
                return FilterMonitorsBasedOnPermissions(
                    requestContext,
                    new List<Monitor>(component.QueryMonitorsByVideoWallIds(Array.ConvertAll(videoWallIds, id => Guid.Parse(id)))).ToArray());
            }
        }
    }
}
