/*
 * Presents a Group from the application configuration as a ConfigItem, so its subgroups and views
 * can be listed, added and removed as items. Listing wraps each subgroup in a new SCGroupItem and
 * each view in a new SCViewAndLayoutItem on every call, with nothing cached. Adding a subgroup or
 * removing a child changes the underlying Group directly and then calls PropertiesModified, which
 * finds the topmost ViewGroup and reports it as modified. After a removal, the selected view is
 * also cleared when it no longer belongs to any view group.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using VideoOS.Platform;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.FQIDSupport;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;

namespace VideoOS.RemoteClient.Application.DRARIVEL.Manager
{
    /// <summary>
    /// SC groups -> ConfigItem
    /// Represents ViewGroup and Groups with the context of the Application.
    /// </summary>
    public class SCGroupItem : ConfigItem
    {
        private Group _group;

        internal SCGroupItem(Group group, Guid groupKind)
        {
            _group = group;
            // The parent group's id goes into the parent slot and this group's id into the object
            // slot, so RemoveChild on the parent matches children by ObjectId.
            FQID = new FQID(EnvironmentManager.Instance.MasterSite.ServerId, _group.Parent.Id, _group.Id, FolderType.SystemDefined, groupKind);
            Name = _group.DisplayName;
        }

        /// <summary>
        /// Returns the child groups followed by the views of this group
        /// </summary>
        /// <returns>List of available groups and views</returns>
        public override List<Item> GetChildren()
        {
            List<Item> children = new List<Item>();
            foreach (Group group in _group.Groups)
            {
                // Each child reuses this item's Kind, so a whole subtree carries the kind given to
                // its top SCGroupItem.
                children.Add(new SCGroupItem(group, FQID.Kind));
            }
            foreach (View view in _group.Views)
            {
                Item item = new SCViewAndLayoutItem(_group, view);
                children.Add(item);
            }
            return children;
        }

        /// <summary>
        /// Adds groups and views
        /// </summary>
        /// <param name="folderType">Determines if the child is a group or a views/layout item</param>
        public override ConfigItem AddChild(string name, Guid kind, FolderType folderType)
        {
            // FolderType.No asks for a view/layout item; this branch neither adds it to
            // _group.Views nor calls PropertiesModified.
            if (folderType == FolderType.No)
                return new SCViewAndLayoutItem(_group, name, new Rectangle[1]);

            Group group = new Group(name);
            _group.Groups.Add(group);
            PropertiesModified();
            return new SCGroupItem(group, kind);
        }

        /// <summary>
        /// RemoveChild, Removes data from SC and refreshes UI
        /// </summary>
        public override void RemoveChild(Item groupItem)
        {
            // Any folder type other than No is looked up among subgroups; the break stops the
            // foreach straight after Remove, so a modified collection is never enumerated further.
            // If no id matches, nothing is removed and no save is reported.
            if (groupItem.FQID.FolderType != FolderType.No)
            {
                foreach (Group group in _group.Groups)
                {
                    if (group.Id == groupItem.FQID.ObjectId)
                    {
                        _group.Groups.Remove(group);
                        PropertiesModified();
                        break;
                    }
                }
            }
            else
            {
                foreach (View view in _group.Views)
                {
                    if (view.Id == groupItem.FQID.ObjectId)
                    {
                        _group.Views.Remove(view);
                        PropertiesModified();
                        break;
                    }
                }
            }

            // This check runs whether or not anything was removed, and it applies only to live or
            // playback workspaces.
            IControllerManager cm = ((SCEnvironmentManager)EnvironmentManager.Instance).ControllerManager;
            IWindowViewSelection viewSelection = cm.ApplicationController.GlobalViewSelection;
            if (viewSelection.SelectedView != null)
            {
                if (viewSelection.SelectedWorkroom.WorkSpaceController.WorkSpaceItem.IsLiveWorkspace ||
                    viewSelection.SelectedWorkroom.WorkSpaceController.WorkSpaceItem.IsPlaybackWorkspace)
                {
                    if (cm.ApplicationController.Configuration.ViewGroupManager.GetViewGroupContaining(viewSelection.SelectedView) == null)
                    {
                        ((IViewSelector)viewSelection.SelectedViewSelector).SetSelectedView((View)null, false, SelectionSetterLevel.Window);
                    }
                }
            }
        }

        /// <summary>
        /// If Group is changed a save is initiated
        /// </summary>
        public override void PropertiesModified()
        {
            // Walks up the parent chain to the item with no parent; for group → parent group →
            // view group, the loop stops at the view group. The cast throws if that topmost item
            // is not a ViewGroup.
            ConfigurationItemBase current = _group.Parent;
            while (current.Parent != null)
                current = current.Parent;
            SCConfiguration._controllerManager.ApplicationController.ViewGroupModified(new ViewGroupEventArgs((ViewGroup)current));
        }
    }
}
