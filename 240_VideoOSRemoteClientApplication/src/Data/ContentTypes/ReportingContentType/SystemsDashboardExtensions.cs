using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using VideoOS.RemoteClient.Application.Data.ContentTypes.ReportingType.resources;
using VideoOS.UI.Common.WPF.Dashboard;
using VideoOS.Utilities.Validation;
using ISystemDashboard = VideoOS.Common.Interfaces.ISystemDashboard;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.ReportingContentType
{
    /// <summary>
    /// The client's System Monitor helpers: the server types and the server and camera groupings a tile can show
    /// (the rule service types and the grouping ids of this folder), the tile kind of a stored tile, the names of
    /// its event sources, and the main window's size that the tiles are fitted to.
    /// </summary>
    public static class SystemsDashboardExtensions
    {
        internal static readonly Guid[] TypesThatRequireNonNullInstanceId =
        {
            ReportingContentType.CameraGroupings.SingleCamera,
            ReportingContentType.CameraGroupings.SingleCameraGroup
        };

        /// <summary>
        /// The server types of the performance rules, named as the entity set names them.
        /// </summary>
        public static IEnumerable<ServerType> ServerTypes =>
            PerformanceRuleServiceTypes.RuleServiceTypes.Select(id => new ServerType
            {
                Name = ConfigurableEntitySet.IdToLocalizedStringsDictionary.TryGetValue(id, out var names) ? names.ServerTypeName : id.ToString(),
                ServerInstanceId = Guid.Empty,
                ServerTypeId = id
            });

        public static IEnumerable<ServerType> ServerGroupings => FieldsAsServerTypes(typeof(ReportingContentType.ServerGroupings));

        public static IEnumerable<ServerType> CameraGroupings => FieldsAsServerTypes(typeof(ReportingContentType.CameraGroupings));

        private static IEnumerable<ServerType> FieldsAsServerTypes(Type groupings)
        {
            return groupings.GetFields(BindingFlags.Public | BindingFlags.Static).Select(f => new ServerType
            {
                Name = f.Name,
                ServerInstanceId = Guid.Empty,
                ServerTypeId = (Guid)f.GetValue(null)
            });
        }

        /// <summary>
        /// A tile's state source type (a Guid string, any case) is a server type or a server grouping.
        /// </summary>
        public static bool IsServer(string tileServiceType)
        {
            return ServerGroupings.Union(ServerTypes).Any(s => s.ServerTypeId.ToString().Equals(tileServiceType, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// A tile's state source type (a Guid string, any case) is a camera grouping.
        /// </summary>
        public static bool IsCamera(string tileServiceType)
        {
            return CameraGroupings.Any(c => c.ServerTypeId.ToString().Equals(tileServiceType, StringComparison.OrdinalIgnoreCase));
        }

        public static bool IsServer(this ISystemDashboard systemDashboard)
        {
            systemDashboard.NullCheck(nameof(systemDashboard));
            return IsServer(systemDashboard.StateSourceType);
        }

        public static bool IsCamera(this ISystemDashboard systemDashboard)
        {
            systemDashboard.NullCheck(nameof(systemDashboard));
            return IsCamera(systemDashboard.StateSourceType);
        }

        /// <summary>
        /// Only the single camera and single camera group tiles name an instance.
        /// </summary>
        public static bool RequiresSingleSourceIdToBeNonNull(Guid stateSourceType)
        {
            return TypesThatRequireNonNullInstanceId.Contains(stateSourceType);
        }

        /// <summary>
        /// The display name of the entity whose type id is the state source type; throws when none has it.
        /// </summary>
        public static string LookupCategoryName(string stateSourceType, IEnumerable<IConfigurableEntity> entitySet)
        {
            var entity = entitySet.FirstOrDefault(e => e.TypeId.ToString().Equals(stateSourceType, StringComparison.OrdinalIgnoreCase));
            entity.NullCheck(nameof(entity));
            return entity.DisplayName;
        }

        /// <summary>
        /// The name of a performance rule type (<see cref="PerformanceStateRuleConfigType"/>); any other id is Undetermined.
        /// </summary>
        public static string GetDisplayName(int eventSourceId)
        {
            switch (eventSourceId)
            {
                case PerformanceStateRuleConfigType.ServerCpuUsage:
                    return Strings.CpuUsage;
                case PerformanceStateRuleConfigType.ServerMemoryUsage:
                    return Strings.MemoryAvailabele;
                case PerformanceStateRuleConfigType.DiskFreeSpace:
                    return Strings.FreeSpace;
                case PerformanceStateRuleConfigType.StorageRetentionTime:
                    return Strings.RetentionTime;
                case PerformanceStateRuleConfigType.CameraLiveFps:
                    return Strings.LiveFPS;
                case PerformanceStateRuleConfigType.CameraRecordingFps:
                    return Strings.RecordingFPS;
                case PerformanceStateRuleConfigType.CameraUsedSpace:
                    return Strings.UsedSpace;
                case PerformanceStateRuleConfigType.GPUDecoding:
                    return Strings.GPUDecoding;
                case PerformanceStateRuleConfigType.GPUMemory:
                    return Strings.GPUMemory;
                case PerformanceStateRuleConfigType.GPURendering:
                    return Strings.GPURendering;
                default:
                    return Strings.Undetermined;
            }
        }

        /// <summary>
        /// Adds the cameras of the group and of all its subgroups to the list, and returns it.
        /// </summary>
        public static List<VideoOS.Shared.ServerAPI.Camera> GetCamerasRecursive(this VideoOS.Shared.ServerAPI.CameraGroup cameraGroup,
            List<VideoOS.Shared.ServerAPI.Camera> cameras)
        {
            cameras.AddRange(cameraGroup.Cameras);
            foreach (var subGroup in cameraGroup.CameraGroups)
                GetCamerasRecursive(subGroup, cameras);
            return cameras;
        }

        /// <summary>
        /// The client's main window, which hosts the dashboard.
        /// </summary>
        public static Window GetParent()
        {
            return System.Windows.Application.Current?.MainWindow;
        }

        /// <summary>
        /// The window's size, or null when there is no window yet.
        /// </summary>
        public static Size? GetWindowSize(Window window)
        {
            return window == null ? (Size?)null : new Size(window.ActualWidth, window.ActualHeight);
        }
    }
}
