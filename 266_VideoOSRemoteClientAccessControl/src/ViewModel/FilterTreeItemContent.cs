using System;
using System.Collections.Generic;
using System.Drawing;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.UI.Common.WPF.FilterTree;

namespace VideoOS.RemoteClient.AccessControl.ViewModel
{
    /// <summary>
    /// A door (or a unit above it) in the door filter tree; under its system's node where the client
    /// has more than one access control system.
    /// </summary>
    public class FilterTreeItemContent : IFilterTreeItemContent
    {
        public FilterTreeItemContent(AccessControlUnit unit)
        {
            Unit = unit;
        }

        public AccessControlUnit Unit { get; }
        public Image Icon => Unit.Icon;
        public Guid Id => Unit.Id;
        public string Name => Unit.Name;
        public IFilterTreeItemContent Parent => Unit.Parent is AccessControlUnit parent ? new FilterTreeItemContent(parent) : null;
        public IFilterTreeItemContent TopLevelParent => Unit.Parent == null && AccessControlManagerCore.Instance.GetAccessControlSystemManagers(false).Count > 1
            ? new FilterTreeTopLevelItemContent(Unit.AccessControlSystemManager) : null;
        public bool IsCustomItem => false;
        public IEnumerable<IFilterTreeItemContent> Children => null;
    }

    /// <summary>
    /// An access control system at the top of the door filter tree.
    /// </summary>
    public class FilterTreeTopLevelItemContent : IFilterTreeItemContent
    {
        public FilterTreeTopLevelItemContent(AccessControlSystemManager accessControlSystemManager)
        {
            AccessControlSystemManager = accessControlSystemManager;
        }

        public AccessControlSystemManager AccessControlSystemManager { get; }
        public Image Icon => null;
        public Guid Id => AccessControlSystemManager.Id;
        public string Name => AccessControlSystemManager.Name;
        public IFilterTreeItemContent Parent => null;
        public IFilterTreeItemContent TopLevelParent => null;
        public bool IsCustomItem => false;
        public IEnumerable<IFilterTreeItemContent> Children => null;
    }
}
