using System;
using System.Linq;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Controllers.WorkroomController
{
    /// <summary>
    /// A master workroom is one whose own Id equals its workspace item's Id.
    /// </summary>
    public static class WorkroomControllerExtensions
    {
        /// <summary>
        /// Tries to get a master <see cref="ITabWorkroom"/> for a specific workspace ID.
        /// Master workroom is a view which has the same Id as the workspace, i.e. children of the workspace.
        /// </summary>
        /// <param name="wrc">The <see cref="ITabWorkroomController"/> to look workroom in</param>
        /// <param name="workspaceId">The Id of target workroom</param>
        /// <returns>Target workroom or null if not found.</returns>
        [CanBeNull]
        public static ITabWorkroom TryGetMasterWorkroom([NotNull] this ITabWorkroomController wrc, Guid workspaceId)
        {
            wrc.NullCheck();

            // Both ids must match; a workroom that only shares the workspace id is not the master.
            return wrc.Workrooms.FirstOrDefault(i => i.Id == workspaceId && i.WorkSpaceItem.Id == workspaceId);
        }

        /// <summary>
        /// Gets a master <see cref="ITabWorkroom"/> for a specific workspace ID.
        /// Master workroom is a view which has the same Id as the workspace, i.e. children of the workspace.
        /// </summary>
        /// <param name="wrc">The <see cref="ITabWorkroomController"/> to look workroom in</param>
        /// <param name="workspaceId">The Id of target workroom</param>
        /// <returns>Target workroom.</returns>
        /// <exception cref="ArgumentException"></exception>
        [NotNull]
        public static ITabWorkroom GetMasterWorkroom([NotNull] this ITabWorkroomController wrc, Guid workspaceId)
        {
            wrc.NullCheck();

            // Throws ArgumentException when no master exists, in contrast to TryGetMasterWorkroom,
            // which returns null.
            return wrc.TryGetMasterWorkroom(workspaceId) ??
                   throw new ArgumentException($"No master workroom can be found for the '{workspaceId}'.", nameof(workspaceId));
        }

        /// <summary>
        /// Tries to switch <see cref="ITabWorkroomController"/> to <see cref="ITabWorkroom"/> for a specific workspace ID.
        /// Master workroom is a view which has the same Id as the workspace, i.e. children of the workspace.
        /// </summary>
        /// <param name="wrc">The <see cref="ITabWorkroomController"/> to look workroom in</param>
        /// <param name="workspaceId">The Id of target workroom</param>
        /// <returns>Target workroom or null if not found.</returns>
        [CanBeNull]
        public static ITabWorkroom TrySwitchMasterWorkroom([NotNull] this ITabWorkroomController wrc, Guid workspaceId)
        {
            wrc.NullCheck();

            var workroom = wrc.TryGetMasterWorkroom(workspaceId);
            if (workroom == null)
                return default;

            // Can still return null when the master exists but the switch is ignored, for example
            // because its workspace item is disabled.
            return wrc.SwitchWorkroom(workroom);
        }

        /// <summary>
        /// Switches <see cref="ITabWorkroomController"/> to <see cref="ITabWorkroom"/> for a specific workspace ID.
        /// Master workroom is a view which has the same Id as the workspace, i.e. children of the workspace.
        /// </summary>
        /// <param name="wrc">The <see cref="ITabWorkroomController"/> to look workroom in</param>
        /// <param name="workspaceId">The Id of target workroom</param>
        /// <returns>Target workroom or null if switching failed.</returns>
        [CanBeNull]
        public static ITabWorkroom SwitchMasterWorkroom([NotNull] this ITabWorkroomController wrc, Guid workspaceId)
        {
            wrc.NullCheck();

            // Throws when no master exists, but returns null when the switch is ignored.
            return wrc.SwitchWorkroom(wrc.GetMasterWorkroom(workspaceId));
        }
    }
}
