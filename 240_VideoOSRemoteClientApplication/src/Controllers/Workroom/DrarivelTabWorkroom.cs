/*
 * Mirrors the notification state of a workspace plugin onto this tab workroom's workspace item,
 * for as long as the workroom lives. The constructor validates and stores the plugin and
 * subscribes to its NotificationChangedEvent. The handler copies the count, text and severity onto
 * the item, but only when the item's Tag is this plugin. Dispose removes the subscription before
 * handing off to the base class.
 */
using VideoOS.UI.Common.WPF.Annotations;
using System;
using System.Collections.Generic;
using VideoOS.Platform.Client;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Controllers.Workroom
{
    [System.Diagnostics.DebuggerDisplay("Workroom: IsDrarivel, {WorkSpaceItem}, {WindowManager}")]
    public class DrarivelTabWorkroom : TabWorkroom, IDrarivelTabWorkroom
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DrarivelTabWorkroom"/> class.
        /// </summary>
        /// <param name="id">Id to identify the Workroom.</param>
        /// <param name="parent">Parent of the workroom.</param>
        /// <param name="workSpaceItem">WorkSpaceItem of the workroom.</param>
        /// <param name="workSpacePlugin">The DRARIVEL WorkspacePlugin.</param>
        /// <param name="viewItemStates">Saved list of viewitem states.</param>
        /// <param name="selectionSetter">The view selection setter.</param>
        public DrarivelTabWorkroom(Guid id, [NotNull] IWindowManager parent, [NotNull] IWorkSpaceItem workSpaceItem, [NotNull] WorkSpacePlugin workSpacePlugin, [CanBeNull] IList<string> viewItemStates, [NotNull] ViewSelectionSetterBase selectionSetter)
            : base(id, parent, workSpaceItem, viewItemStates, selectionSetter)
        {
            workSpacePlugin.NullCheck();
            WorkSpacePlugin = workSpacePlugin;
            // The plugin's event keeps a reference to this workroom until Dispose removes the
            // handler.
            WorkSpacePlugin.NotificationChangedEvent += WorkSpacePlugin_NotificationChangedEvent;
        }

        private void WorkSpacePlugin_NotificationChangedEvent(object sender, EventArgs e)
        {
            // Notifications are applied only when the workspace item is tagged with this same
            // plugin; otherwise the item is left unchanged.
            if (WorkSpaceItem.Tag != WorkSpacePlugin)
            {
                return;
            }

            // A null Notification resets the item to count 0, empty text and severity 0, which
            // clears any earlier notification shown on it.
            WorkSpaceItem.NotificationCount = WorkSpacePlugin.Notification?.Count ?? 0;
            WorkSpaceItem.NotificationText = WorkSpacePlugin.Notification != null ? WorkSpacePlugin.Notification.Text : string.Empty;
            WorkSpaceItem.NotificationSeverity = WorkSpacePlugin.Notification?.Severity ?? 0;
        }

        /// <inheritdoc cref="IDrarivelTabWorkroom.WorkSpacePlugin"/>
        public WorkSpacePlugin WorkSpacePlugin { get; }

        /// <inheritdoc cref="IDisposable.Dispose"/>
        protected override void Dispose(bool disposing)
        {
            // The handler is removed only on an explicit dispose that has not already run;
            // base.Dispose is still called on every path.
            if (disposing && !IsDisposed)
            {
                WorkSpacePlugin.NotificationChangedEvent -= WorkSpacePlugin_NotificationChangedEvent;
            }

            base.Dispose(disposing);
        }
    }
}
