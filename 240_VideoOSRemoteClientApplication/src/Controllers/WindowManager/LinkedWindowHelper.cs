/*
 * Keeps the workrooms of one window linked to the master workrooms of another window. For its
 * whole lifetime it listens to workrooms being added to or removed from its own window. Only while
 * a linked window is set does it also listen to that window's workroom events. Workrooms on each
 * side are matched by WorkSpaceItem.Id, and the first match is used. ClearLinkedWindow undoes what
 * SetLinkedWindow does, and disposing calls it before detaching from the own window's events.
 */
using System;
using System.Linq;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkroomController;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Controllers.WindowManager
{
    public class LinkedWindowHelper : IDisposable
    {
        [NotNull]
        private IRegularWindowManager WindowManager { get; }
        [CanBeNull]
        private IRegularWindowManager _linkedWindowManager;
        private bool _disposed;
        /// <summary>
        /// Subscribes to the window's workroom controller at once, so the window must already have
        /// one.
        /// </summary>
        public LinkedWindowHelper([NotNull] IRegularWindowManager windowManager)
        {
            windowManager.NullCheck(nameof(windowManager));
            WindowManager = windowManager;

            WindowManager.WorkroomController.WorkroomAdded += WorkroomController_WorkroomAdded;
            WindowManager.WorkroomController.WorkroomRemoved += WorkroomController_WorkroomRemoved;
        }

        [CanBeNull]
        public IRegularWindowManager LinkedWindow => _linkedWindowManager;

        public void SetLinkedWindow([NotNull] IRegularWindowManager linkedWindowManager)
        {
            linkedWindowManager.NullCheck(nameof(linkedWindowManager));
            var existingLinkedWindowManager = _linkedWindowManager;
            // Only one link at a time. Replacing a link needs ClearLinkedWindow first.
            if (existingLinkedWindowManager != null)
            {
                throw new InvalidOperationException("Linked window already set, must be cleared first.");
            }

            _linkedWindowManager = linkedWindowManager;

            // The existing workrooms all get the same parent: the linked window's master workroom
            // for the workspace view. If there is none, none are linked now, and later adds are
            // matched one by one.
            var linkedWorkroomParent = _linkedWindowManager.WorkroomController.TryGetMasterWorkroom(WorkSpaceController.WsViewId);
            if (linkedWorkroomParent is not null)
            {
                foreach (var workroom in WindowManager.WorkroomController.Workrooms)
                {
                    workroom.SetLinkedWorkroomParent(linkedWorkroomParent);
                }
            }

            // Subscribed last, so the handlers only see changes made after the initial link.
            _linkedWindowManager.WorkroomController.WorkroomAdded += WorkroomController_LinkedWorkroomAdded;
            _linkedWindowManager.WorkroomController.WorkroomRemoved += WorkroomController_LinkedWorkroomRemoved;
        }

        public void ClearLinkedWindow()
        {
            // Calling this while unlinked, including a second time, does nothing.
            if (_linkedWindowManager is null)
                return;
            foreach (var workroom in WindowManager.WorkroomController.Workrooms)
            {
                workroom.ClearLinkedWorkroomParent();
            }

            _linkedWindowManager.WorkroomController.WorkroomAdded -= WorkroomController_LinkedWorkroomAdded;
            _linkedWindowManager.WorkroomController.WorkroomRemoved -= WorkroomController_LinkedWorkroomRemoved;

            _linkedWindowManager = null;
        }

        #region private methods
        private void WorkroomController_WorkroomAdded(object sender, WorkroomAddedEventArgs e)
        {
            if (_linkedWindowManager is not null)
            {
                if (e.AddedWorkroom is ITabWorkroom addedHostedWorkroom)
                {
                    // A tab workroom added to this window is linked to the linked window's
                    // workroom with the same WorkSpaceItem.Id, if there is one.
                    var workroomParent = _linkedWindowManager.WorkroomController.Workrooms.FirstOrDefault(x => x.WorkSpaceItem.Id == addedHostedWorkroom.WorkSpaceItem.Id);
                    if (workroomParent != null)
                    {
                        addedHostedWorkroom.SetLinkedWorkroomParent(workroomParent);
                    }
                }
            }
        }
        private void WorkroomController_WorkroomRemoved(object sender, WorkroomRemovedEventArgs e)
        {
            if (_linkedWindowManager is not null)
            {
                if (e.RemovedWorkroom is ITabWorkroom removedWorkroom)
                {
                    // A removed workroom loses its link only while a linked window is set.
                    removedWorkroom.ClearLinkedWorkroomParent();
                }
            }
        }
        private void WorkroomController_LinkedWorkroomAdded(object sender, WorkroomAddedEventArgs e)
        {
            if (e.AddedWorkroom is ITabWorkroom parentWorkroom)
            {
                // Only master workrooms added to the linked window are linked to, matched by
                // WorkSpaceItem.Id.
                if (parentWorkroom.IsMasterWorkroom())
                {
                    var hostedWorkroom = WindowManager.WorkroomController.Workrooms.FirstOrDefault(x => x.WorkSpaceItem.Id == parentWorkroom.WorkSpaceItem.Id);
                    if (hostedWorkroom != null)
                    {
                        hostedWorkroom.SetLinkedWorkroomParent(parentWorkroom);
                    }
                }
            }
        }

        private void WorkroomController_LinkedWorkroomRemoved(object sender, WorkroomRemovedEventArgs e)
        {
            if (e.RemovedWorkroom is ITabWorkroom parentWorkroom)
            {
                // When a master workroom leaves the linked window, the matching workroom here is
                // unlinked.
                if (parentWorkroom.IsMasterWorkroom())
                {
                    var hostedWorkroom = WindowManager.WorkroomController.Workrooms.FirstOrDefault(x => x.WorkSpaceItem.Id == parentWorkroom.WorkSpaceItem.Id);
                    if (hostedWorkroom != null)
                    {
                        hostedWorkroom.ClearLinkedWorkroomParent();
                    }
                }
            }
        }

        #endregion private methods

        #region Disposable

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // The flag is set before cleanup, so a nested or repeated Dispose returns at
                    // once.
                    _disposed = true;

                    // Drops the linked window's subscriptions first, then the own-window ones that
                    // the constructor added.
                    ClearLinkedWindow();

                    WindowManager.WorkroomController.WorkroomAdded -= WorkroomController_WorkroomAdded;
                    WindowManager.WorkroomController.WorkroomRemoved -= WorkroomController_WorkroomRemoved;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion Disposable
    }
}
