using System;
using System.Collections.Generic;
using System.Diagnostics;

using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Application.Controllers.Workroom
{
    /// <summary>
    /// An Export workroom contains its own message bus, view with its own children.
    /// </summary>
    [DebuggerDisplay("Workroom: IsExport, {WindowManager}")]
    public class ExportEmbeddedWorkroom : EmbeddedWorkroom, IExportEmbeddedWorkroom
    {
        /// <summary>
        /// Used internally from workroom constructor.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="workSpaceItem">The workspace item.</param>
        /// <param name="viewItemStates">Optionally other view items to include.</param>
        /// <param name="selectionSetter">Determine how selection should be handled when initializing the view.</param>
        public ExportEmbeddedWorkroom(Guid id, 
            [NotNull] IWindowManager parent, 
            [NotNull] IWorkSpaceItem workSpaceItem,
            [CanBeNull] IList<string> viewItemStates,
            [NotNull] ViewSelectionSetterBase selectionSetter)
            : base(id, parent, workSpaceItem, viewItemStates, selectionSetter)
        {
        }
    }
}
