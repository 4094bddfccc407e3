/*
 * Workroom controller specialised to tab workrooms. On top of the generic contract, it adds two
 * factories that return IDrarivelTabWorkroom and a ReloadView call.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Application.Controllers.WorkroomController;

/// <summary>
/// Tab workroom controller; plugin workspaces are created through the DRARIVEL overloads below.
/// </summary>
public interface ITabWorkroomController : IWorkroomController<ITabWorkroom>
{
    /// <summary>
    /// Both the workspace item and the result are annotated non-null. The view item states may be
    /// null.
    /// </summary>
    [NotNull]
    IDrarivelTabWorkroom CreateDrarivelTabWorkroom([NotNull] IWorkSpaceItem workSpaceItem, [CanBeNull]IList<string> viewItemStates);

    /// <summary>
    /// Works like the overload above, but the caller chooses the workroom id instead of the
    /// controller.
    /// </summary>
    [NotNull]
    IDrarivelTabWorkroom CreateDrarivelTabWorkroom([NotNull] IWorkSpaceItem workSpaceItem, Guid workroomId, [CanBeNull] IList<string> viewItemStates);

    void ReloadView();
}
