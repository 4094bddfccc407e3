/*
 * Exposes a ViewGroup as a platform configuration item whose children are SCGroupItem wrappers of
 * its groups. Adding or removing a group reports the view-group change to the application, except
 * on a temporary item. A temporary item instead puts its view group into the ViewGroupManager list
 * on its first PropertiesModified call, and UnregisterTemporaryViewGroup takes it out again.
 * Removing a group also clears the global selection when the selected configuration view is no
 * longer in any view group.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using VideoOS.Platform;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;

namespace VideoOS.RemoteClient.Application.DRARIVEL.Manager
{
    public class SCViewGroupItem : ConfigItem
    {
        private ViewGroup _viewGroup;
        /// <summary>
        /// Set only by the three-argument constructor; it defaults to false.
        /// </summary>
        private bool _temporary;
        /// <summary>
        /// Ensures the temporary view group is added to the manager list, and removed from it, at
        /// most once per registration.
        /// </summary>
        private bool _temporaryViewGroupRegistered;
        internal SCViewGroupItem(ViewGroup viewGroup, Guid kind, bool temporary)
        {
            _temporary = temporary;
            SCViewGroupItemInit(viewGroup, kind);
        }
        internal SCViewGroupItem(ViewGroup viewGroup, Guid kind)
        {
            SCViewGroupItemInit(viewGroup, kind);
        }
        internal void SCViewGroupItemInit(ViewGroup viewGroup, Guid kind)
        {
            _viewGroup = viewGroup;
            // The parent id is the parent group's id, or Guid.Empty for a top-level group; the
            // kind comes from the caller.
            FQID = new FQID(EnvironmentManager.Instance.MasterSite.ServerId, _viewGroup.Parent != null ? _viewGroup.Parent.Id : Guid.Empty, _viewGroup.Id, FolderType.UserDefined, kind);

            string name = ViewsTreeSortComparer.ViewGroupName(_viewGroup.DisplayName);
            // The Smart Wall group gets the localized views search category appended in
            // parentheses.
            if (name == OemResourceController.Instance.SmartWallName)
            {
                name += string.Format(CultureInfo.CurrentCulture, " ({0})", VideoOS.RemoteClient.Application.UI.Search.resources.Strings.SearchCategoryViews);
            }
            Name = name;
            Properties["ReadOnly"] = _viewGroup.ReadOnly.ToString();
        }

        public override List<Item> GetChildren()
        {
            List<Item> children = new List<Item>();
            foreach (Group g in _viewGroup.Groups)
            {
                children.Add(new SCGroupItem(g, FQID.Kind));
            }
            return children;
        }

        /// <summary>
        /// folderType is ignored; on a temporary item no change is reported, so the new group is
        /// not registered yet.
        /// </summary>
        public override ConfigItem AddChild(string name, Guid kind, FolderType folderType)
        {
            Group group = new Group(name);
            _viewGroup.Groups.Add(group);
            if (!_temporary)
            {
                PropertiesModified();
            }
            return new SCGroupItem(group, kind);
        }

        public override void RemoveChild(Item groupItem)
        {
            // The loop exits right after Remove, so enumeration does not continue over the changed
            // collection.
            foreach (Group g in _viewGroup.Groups)
            {
                if (g.Id == groupItem.FQID.ObjectId)
                {
                    _viewGroup.Groups.Remove(g);
                    if (_temporary)
                    {
                        break;
                    }
                    PropertiesModified();
                    break;
                }
            }
            IControllerManager controllerManager = ((SCEnvironmentManager)EnvironmentManager.Instance).ControllerManager;
            IWindowViewSelection wvs = controllerManager.ApplicationController.GlobalViewSelection;
            // Clears the selection only when the selected configuration view is no longer
            // contained in any view group.
            if (wvs.SelectedView != null && wvs.SelectedView.IsConfigurationView)
            {
                if (controllerManager.ApplicationController.Configuration.ViewGroupManager.GetViewGroupContaining(wvs.SelectedView) == null)
                {
                    wvs.SelectedViewSelector.SetSelectedView(null, false, SelectionSetterLevel.Window);
                }
            }
        }

        public override void PropertiesModified()
        {
            string visible;
            Properties.TryGetValue("Visible", out visible);
            bool bVisible;
            // A missing, empty or unparsable "Visible" value means visible; for example "false"
            // hides the group, while "no" leaves it visible.
            if (string.IsNullOrEmpty(visible) || !Boolean.TryParse(visible, out bVisible))
            {
                bVisible = true;
            }
            _viewGroup.Visible = bVisible;
            if (_temporary)
            {
                if (!_temporaryViewGroupRegistered)
                {
                    _temporaryViewGroupRegistered = true;
                    SCConfiguration._controllerManager.ApplicationController.Configuration.ViewGroupManager.ViewGroups.Add(_viewGroup);
                }
                return;
            }
            SCConfiguration._controllerManager.ApplicationController.ViewGroupModified(new ViewGroupEventArgs(_viewGroup));
        }

        internal void UnregisterTemporaryViewGroup()
        {
            // Removes the group only if this item registered it; resetting the flag lets a later
            // PropertiesModified call register it again.
            if (_temporary && _temporaryViewGroupRegistered)
            {
                if (SCConfiguration._controllerManager.ApplicationController.Configuration.ViewGroupManager.ViewGroups.Contains(_viewGroup))
                {
                    SCConfiguration._controllerManager.ApplicationController.Configuration.ViewGroupManager.ViewGroups.Remove(_viewGroup);
                }
                _temporaryViewGroupRegistered = false;
            }
        }
    }
}
