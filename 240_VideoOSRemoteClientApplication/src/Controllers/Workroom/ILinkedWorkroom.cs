/*
 * Links workrooms into a parent and child tree: at most one parent, which may be null, any number
 * of children, and events for changes to either side.
 */
using System;
using System.Collections.Generic;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Application.Controllers.Workroom;

public interface ILinkedWorkroom
{
    event EventHandler LinkedWorkroomParentChanged;
    event EventHandler<WorkroomChildrenChangedEventArgs> LinkedWorkroomChildrenChanged;

    [CanBeNull] IWorkroom LinkedWorkroomParent { get; }

    [NotNull] IEnumerable<IWorkroom> LinkedWorkroomChildren { get; }

    void SetLinkedWorkroomParent([NotNull] IWorkroom linkedParent);

    bool ClearLinkedWorkroomParent();

    void AddLinkedWorkroomChild([NotNull] IWorkroom workroom);

    bool RemovedLinkedWorkroomChild([NotNull] IWorkroom workroom);

    /// <summary>
    /// Asks whether the given workroom lies below this one by following the child links.
    /// </summary>
    bool IsAncestorTo([NotNull] IWorkroom workroom);
}
