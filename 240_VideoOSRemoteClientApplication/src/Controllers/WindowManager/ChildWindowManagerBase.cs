/*
 * Base for window managers that keep a reference to an owning window manager, stored once at
 * construction alongside the base class state.
 */
using System;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Application.Controllers.WindowManager
{
    public abstract class ChildWindowManagerBase : WindowManagerBase, IChildWindowManager
    {
        protected ChildWindowManagerBase([NotNull] IControllerManager controllerManager, [CanBeNull] IWindowManager parent, Guid windowId) : base(controllerManager, windowId)
        {
            Parent = parent;
        }

        /// <summary>
        /// May be null, and it cannot change after construction because there is no setter.
        /// </summary>
        [CanBeNull]
        public IWindowManager Parent { get; }
    }
}
