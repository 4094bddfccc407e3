/*
 * Declares async server calls on view groups, groups and views, all identified by Guid. They cover
 * reading, creating under a parent id, updating and deleting, and each takes a cancellation token.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Threading;
using System;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.Common
{
    /// <summary>
    /// The view and group calls of the server command controller.
    /// </summary>
    public interface IViewServerCommunication
    {
        Task<IList<ViewGroupData>> GetViewGroupsAsync(CancellationToken cancellationToken);

        Task<IList<GroupData>> GetSubGroupsAsync(Guid groupId, CancellationToken cancellationToken);

        /// <summary>
        /// Returns the views of a group as a task, though unlike the other task-returning calls its
        /// name has no Async suffix.
        /// </summary>
        Task<IList<ViewData>> GetViews(Guid groupId, CancellationToken cancellationToken);

        Task CreateViewAsync(Guid parentId, ViewData viewData, CancellationToken cancellationToken);

        Task CreateGroupAsync(Guid parentId, GroupData groupData, CancellationToken cancellationToken);

        Task DeleteGroupAsync(Guid id, CancellationToken cancellationToken);

        /// <summary>
        /// Deleting a view also needs its parent id, while deleting a group needs only its own id.
        /// </summary>
        Task DeleteViewAsync(Guid parentId, Guid id, CancellationToken cancellationToken);

        Task UpdateGroupAsync(GroupData groupData, CancellationToken cancellationToken);

        Task UpdateViewAsync(ViewData viewData, CancellationToken cancellationToken);

        Task<ViewGroupData> GetViewGroupAsync(Guid viewGroupId, CancellationToken cancellationToken);

        Task<GroupData> GetGroupAsync(Guid groupId, CancellationToken cancellationToken);

        Task<ViewData> GetViewAsync(Guid viewId, CancellationToken cancellationToken);
    }
}
