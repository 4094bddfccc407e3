using System;
using System.Collections.Generic;

using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Controllers.Workroom
{
    /// <summary>
    /// Workroom for holding contents, as the main UI for an evolution instance.
    /// <list type="bullet">
    /// <item><description><para>
    ///     An evolution instance can only have one tab workroom.
    /// </para></description></item>
    /// <item><description><para>
    ///     Seven workspaces can be used to show different functions (called working areas).<br/>
    ///     Each workspace can hold one view at a time.
    /// </para></description></item>
    /// <item><description><para>
    ///     Workroom has an internal message system for WPF elements inside to send messages to other elements.
    /// </para></description></item>
    /// <item><description><para>
    ///     Logic is ready to retain cameras between workspaces (Live-Playback-Live and enter/exit setup)
    /// </para></description></item>
    /// <item><description><para>
    ///     Some views should keep cameras alive until leaving (Setup)
    /// </para></description></item>
    /// <item><description><para>
    ///     Optional ImageEditor is ready to edit and save images.
    /// </para></description></item>
    /// </list>
    /// </summary>
    public class ExportTabWorkroom : TabWorkroom
    {        
            /// <summary>
        /// Used internally from constructor.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="parent">The window manager.</param>
        /// <param name="workSpaceItem">The workspace item.</param>
        /// <param name="viewItemStates">Optionally other view items to include.</param>
        /// <param name="selectionSetter">Determine how selection should be handled when initializing the view.</param>
        public ExportTabWorkroom(Guid id, IWindowManager parent, IWorkSpaceItem workSpaceItem, IList<string> viewItemStates, ViewSelectionSetterBase selectionSetter)
            : base(id, parent, workSpaceItem, viewItemStates, selectionSetter)
        {
        }

        /// <summary>
        /// Copies the source workroom's timeline mode, interval and browse time into this one, in
        /// addition to the base sync.
        /// </summary>
        internal override void BeforeSwitchSyncFromWorkroom([NotNull] ITabWorkroom sourceWorkroom)
        {
            sourceWorkroom.NullCheck(nameof(sourceWorkroom));

            // The base sync runs first, so the timeline and browse values below are set after it
            // and win over anything the base sets for them.
            base.BeforeSwitchSyncFromWorkroom(sourceWorkroom);

            // Mode and interval are copied before the browse time, so both are already in place
            // when SetBrowseTime runs.
            TimelineState.Mode = sourceWorkroom.TimelineState.Mode;
            TimelineState.Interval = sourceWorkroom.TimelineState.Interval;
            BrowseController.SetBrowseTime(sourceWorkroom.BrowseController.BrowseTime, true, true);
        }
    }
}
