using System;
using System.Collections.Generic;
using System.Diagnostics;

using VideoOS.Platform;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Events.Workroom;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Controllers.Workroom
{
    /// <summary>
    /// Workroom for holding contents switchable from other evolution captions and embeddable in another caption.
    /// <list type="bullet">
    /// <item><description><para>
    ///     An evolution instance can have several embedded workrooms at the same time.
    /// </para></description></item>
    /// <item><description><para>
    ///     Only one embedded workroom can be active at the same time.
    /// </para></description></item>
    /// <item><description><para>
    ///     Only one embedded workroom can be linked at a time, but a DRARIVEL implementation can keep a
    ///     reference to a workroom and switch the link between workrooms based on DRARIVEL action.
    /// </para></description></item>
    /// <item><description><para>
    ///     Another workroom of the same type can be made active in another caption at the same time.
    /// </para></description></item>
    /// <item><description><para>
    ///     Workroom has an internal message system for WPF elements inside to send messages to other elements.
    /// </para></description></item>
    /// <item><description><para>
    ///     Workroom can have a work area for showing a view.
    /// </para></description></item>
    /// </list>
    /// </summary>
    [DebuggerDisplay("Workroom: IsEmbedded, {WindowManager}, parent: {LinkedWorkroomHelper._linkedWorkroomParent?.Id}")]
    public class EmbeddedWorkroom : Workroom, IEmbeddedWorkroom
    {
        /// <summary>
        /// Used internally from workroom constructor.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="workSpaceItem">The workspace item.</param>
        /// <param name="viewItemStates">Optionally other view items to include.</param>
        /// <param name="selectionSetter">Determine how selection should be handled when initializing the view.</param>
        public EmbeddedWorkroom(Guid id, 
            [NotNull] IWindowManager parent, 
            [NotNull] IWorkSpaceItem workSpaceItem, 
            [CanBeNull] IList<string> viewItemStates,
            [NotNull] ViewSelectionSetterBase selectionSetter) 
            : base(id, parent, workSpaceItem, viewItemStates, selectionSetter)
        {
            // C# runs the base constructor first, so the item has already been handed to Workroom
            // before this check runs.
            workSpaceItem.NullCheck(nameof(workSpaceItem));

            // Each embedded workroom gets its own tooltip host and included-items map, both
            // created fresh here. Neither is shared with the parent or with other embedded
            // workrooms. ExportEmbeddedWorkroom gets both through this constructor.
            ContentHolderTooltip = new TooltipHost();
            // Starts empty and allocates its dictionary only on the first Add, so a workroom that
            // never includes extra tiles holds no map.
            IncludedViewItems = new IncludedViewItems();
        }

        /// <summary>
        /// The tooltip shown on the small thumbnail in the content holder bar at the top of the client.
        /// </summary>
        [NotNull] 
        public ITooltipHost ContentHolderTooltip { get; }

        /// <summary>
        /// Gets the included view items
        /// </summary>
        [NotNull]
        public IIncludedViewItems IncludedViewItems { get; }
    }
}
