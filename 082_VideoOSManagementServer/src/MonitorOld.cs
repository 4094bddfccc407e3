/*
 * Adapts monitors between the old viewer client's contract shape and Monitor, which does the real
 * querying and changing. Each operation turns its input into a Monitor with ConvertToMonitor,
 * calls the matching Monitor method with the same request context, and turns the result back with
 * ConvertToMonitorOld. The old shape keeps identity, view and dates at the top level and puts
 * everything else under MonitorOptions. That includes the location as a nested X/Y object and a
 * second copy of the id as UserDefinedId. Lookup by name first resolves the wall through
 * VideoWallOld, then filters that wall's monitors in memory.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The monitor of a video wall as the old viewer client service sends it; the work is done by <see cref="Monitor"/>.
    /// </summary>
    [DataContract(Name = "MonitorInfo", Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    internal sealed class MonitorOld
    {
        [DataMember] internal string Id { get; set; }
        [DataMember] internal string Name { get; set; }
        [DataMember] internal string Description { get; set; }
        [DataMember] internal string ViewId { get; set; }
        /// <summary>
        /// Must be non-null, with a non-null Location, whenever a MonitorOld is passed to
        /// CreateMonitor or UpdateMonitor, because ConvertToMonitor reads both without checks.
        /// </summary>
        [DataMember] internal MonitorOptions MonitorOptions { get; set; }
        /// <summary>
        /// CreatedDate and LastModified only travel outward: ConvertToMonitor does not copy them,
        /// so values a client sends are never passed to Monitor.
        /// </summary>
        [DataMember] internal DateTime CreatedDate { get; set; }
        [DataMember] internal DateTime LastModified { get; set; }

        internal static MonitorOld[] QueryMonitors(IGeminiRequestContext requestContext, string videoWallId)
        {
            // Two round trips: first the ids of the wall's monitors, then the monitors for those
            // ids, each converted to the old shape.
            return Monitor.QueryMonitorsByIds(requestContext, Monitor.QueryMonitorIds(requestContext, videoWallId)).Select(ConvertToMonitorOld).ToArray();
        }

        internal static MonitorOld QueryMonitor(IGeminiRequestContext requestContext, string monitorId)
        {
            return ConvertToMonitorOld(Monitor.QueryMonitor(requestContext, monitorId));
        }

        /// <summary>
        /// Null when the caller can read no video wall of that name, or it has no monitor of that name.
        /// </summary>
        internal static MonitorOld QueryMonitorByName(IGeminiRequestContext requestContext, string videoWallName, string monitorName)
        {
            VideoWallOld videoWall = VideoWallOld.QueryVideoWallByName(requestContext, videoWallName);
            if (videoWall == null)
                return null;
            // Every monitor of the wall is fetched and converted before filtering. The name must
            // match exactly, using ordinal, case-sensitive string equality. If names repeat, the
            // first one in the returned order wins.
            return QueryMonitors(requestContext, videoWall.Id).FirstOrDefault(monitor => monitor.Name == monitorName);
        }

        internal static MonitorOld CreateMonitor(IGeminiRequestContext requestContext, string videoWallId, MonitorOld monitorOld)
        {
            Monitor monitor = ConvertToMonitor(monitorOld);
            // On create, the id comes from MonitorOptions.UserDefinedId and overwrites the
            // top-level Id that the conversion copied. For example, Id "a" with UserDefinedId "b"
            // creates the monitor with id "b".
            monitor.Id = monitorOld.MonitorOptions.UserDefinedId;
            return ConvertToMonitorOld(Monitor.CreateMonitor(requestContext, videoWallId, monitor));
        }

        internal static MonitorOld UpdateMonitor(IGeminiRequestContext requestContext, MonitorOld monitorOld)
        {
            // Unlike create, update keeps the top-level Id and ignores UserDefinedId.
            return ConvertToMonitorOld(Monitor.UpdateMonitor(requestContext, ConvertToMonitor(monitorOld)));
        }

        internal static void DeleteMonitor(IGeminiRequestContext requestContext, string monitorId)
        {
            Monitor.DeleteMonitor(requestContext, monitorId);
        }

        internal static MonitorOld ApplyLayout(IGeminiRequestContext requestContext, string monitorId, string layoutId)
        {
            return ConvertToMonitorOld(Monitor.ApplyLayout(requestContext, monitorId, layoutId));
        }

        internal static MonitorOld ApplyCamerasToMonitorView(IGeminiRequestContext requestContext, string monitorId, string[] cameras, string[] cameraGroups, int fromPosition)
        {
            // The camera and group arrays and fromPosition pass through unchanged; only the
            // returned monitor is reshaped.
            return ConvertToMonitorOld(Monitor.ApplyCamerasToMonitorView(requestContext, monitorId, cameras, cameraGroups, fromPosition));
        }

        internal static MonitorOld ApplyCamerasAndLayoutToMonitorView(IGeminiRequestContext requestContext, string monitorId, string[] cameras, string[] cameraGroups, int fromPosition, string layoutId)
        {
            return ConvertToMonitorOld(Monitor.ApplyCamerasAndLayoutToMonitorView(requestContext, monitorId, cameras, cameraGroups, fromPosition, layoutId));
        }

        internal static MonitorOld ApplyViewItemXmlsToMonitorView(IGeminiRequestContext requestContext, string monitorId, string[] viewItemXmls, int fromPosition)
        {
            return ConvertToMonitorOld(Monitor.ApplyViewItemXmlsToMonitorView(requestContext, monitorId, viewItemXmls, fromPosition));
        }

        private static MonitorOld ConvertToMonitorOld(Monitor monitor)
        {
            // A null from Monitor stays null, so a monitor that is not found reaches the old
            // client as null instead of an empty object.
            if (monitor == null)
                return null;
            // UserDefinedId is filled from monitor.Id, so a monitor read back after CreateMonitor
            // shows the same id in both places.
            return new MonitorOld
            {
                Id = monitor.Id,
                Name = monitor.Name,
                Description = monitor.Description,
                ViewId = monitor.ViewId,
                CreatedDate = monitor.CreatedDate,
                LastModified = monitor.LastModified,
                MonitorOptions = new MonitorOptions
                {
                    UserDefinedId = monitor.Id,
                    CustomProperties = monitor.CustomProperties,
                    MonitorSize = monitor.MonitorSize,
                    Location = new MonitorLocation { X = monitor.LocationX, Y = monitor.LocationY },
                    AspectRatio = monitor.AspectRatio,
                    InsertionMethod = monitor.InsertionMethod,
                    NoLayout = monitor.NoLayout,
                    EmptyViewItems = monitor.EmptyViewItems
                }
            };
        }

        private static Monitor ConvertToMonitor(MonitorOld monitorOld)
        {
            // Location X and Y are unpacked into the flat LocationX and LocationY fields that
            // Monitor uses.
            MonitorOptions options = monitorOld.MonitorOptions;
            return new Monitor
            {
                Id = monitorOld.Id,
                Name = monitorOld.Name,
                Description = monitorOld.Description,
                ViewId = monitorOld.ViewId,
                CustomProperties = options.CustomProperties,
                MonitorSize = options.MonitorSize,
                LocationX = options.Location.X,
                LocationY = options.Location.Y,
                AspectRatio = options.AspectRatio,
                InsertionMethod = options.InsertionMethod,
                NoLayout = options.NoLayout,
                EmptyViewItems = options.EmptyViewItems
            };
        }
    }

    /// <summary>
    /// The settings of a monitor in the old viewer client service.
    /// </summary>
    [DataContract(Name = "MonitorOptions", Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    internal sealed class MonitorOptions
    {
        /// <summary>
        /// Read only by CreateMonitor to choose the new monitor's id; on output it always equals
        /// Id.
        /// </summary>
        [DataMember] internal string UserDefinedId { get; set; }
        [DataMember] internal CustomProperty[] CustomProperties { get; set; }
        [DataMember] internal float MonitorSize { get; set; }
        [DataMember] internal MonitorLocation Location { get; set; }
        [DataMember] internal AspectRatio AspectRatio { get; set; }
        [DataMember] internal ElementInsertionMethod InsertionMethod { get; set; }
        [DataMember] internal PresetLayoutMethod NoLayout { get; set; }
        [DataMember] internal PresetLayoutMethod EmptyViewItems { get; set; }
    }
}
