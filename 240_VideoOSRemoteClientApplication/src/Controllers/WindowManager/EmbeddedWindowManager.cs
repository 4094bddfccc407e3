/*
 * Manages a window embedded inside another window manager, or standing alone when no parent is
 * given. The constructor connects a view-selection observer and an embedded workroom controller in
 * three steps: create the observer, build the controller from the observer's selection setter,
 * then initialize the observer with that controller. It reports window number -1 and finds its
 * root by following the Parent chain upward.
 */
using System;
using System.Diagnostics;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.WorkroomController;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Application.Controllers.WindowManager
{
    [DebuggerDisplay("WindowManager: IsEmbedded, WindowNumber: {WindowNumber}")]
    public class EmbeddedWindowManager : ChildWindowManagerBase, IEmbeddedWindowManager, IWindowManager<IEmbeddedWorkroomController>
    {
        public EmbeddedWindowManager([NotNull] IControllerManager controllerManager, [NotNull] ViewSelectionSetterBase viewSelectionSetter) :
            this(controllerManager, viewSelectionSetter, null)
        {
        }

        public EmbeddedWindowManager([NotNull] IControllerManager controllerManager, [NotNull] ViewSelectionSetterBase viewSelectionSetter, [CanBeNull] IWindowManager parent) :
            base(controllerManager, parent, Guid.NewGuid())
        {
            var windowViewSelection = new WindowViewSelectionObserver(controllerManager, viewSelectionSetter);
            WindowViewSelection = windowViewSelection;
            // The controller needs the observer's setter, and the observer needs the controller,
            // so Initialize must come after both exist.
            WorkroomController = new EmbeddedWorkroomController(this, (ViewSelectionSetterBase)windowViewSelection.SelectionSetter);
            windowViewSelection.Initialize(WorkroomController);
        }

        /// <summary>
        /// Negative, marking a window that has no number of its own.
        /// </summary>
        public override int WindowNumber => -1;
        /// <summary>
        /// The recursion ends at the first manager with no parent. For a detached window that is
        /// the window itself, since it returns itself.
        /// </summary>
        public override IWindowManager GetRootWindowManager => Parent == null ? this : Parent.GetRootWindowManager;

        #region IWindowManager<IEmbeddedWorkroomController> Members

        IEmbeddedWorkroomController IWindowManager<IEmbeddedWorkroomController>.WorkroomController => (IEmbeddedWorkroomController)WorkroomController;

        #endregion
    }
}
