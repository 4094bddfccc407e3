/*
 * Presents a group of toolbar items under a title and tooltip taken from a plugin group, which it
 * follows through PropertyChanged. Its State is derived from the sub-items in UpdateState,
 * recursing into nested groups. Disposing the group disposes every sub-item.
 */
using System.Collections.Generic;
using System.ComponentModel;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Util;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.DRARIVEL.Manager;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;
using VideoOS.RemoteClient.Application.Data.ToolbarItem;

namespace VideoOS.RemoteClient.Application.Data.WorkspaceToolbar
{
	public class WorkspaceToolBarItemDRARIVELGroup : WorkspaceToolbarItem, IToolbarItemDrarivelPlugin, IGroupedWorkspaceToolBarItem
	{
		private WorkSpaceToolbarPluginGroup _workspaceToolbarPluginGroup;
		private bool _disposed;

		public IReadOnlyCollection<WorkspaceToolbarItem> SubWorkspaceToolbarItems { get; }

		public WorkspaceToolBarItemDRARIVELGroup([NotNull] ITabWorkroom workroom, WorkSpaceToolbarPluginGroup group, IEnumerable<WorkspaceToolbarItem> toolbarItems) : base(workroom)
		{
			_workspaceToolbarPluginGroup = group;
			_workspaceToolbarPluginGroup.PropertyChanged += _workspaceToolbarPluginGroup_PropertyChanged;
			State = State.Enabled;
			OverflowNumericalValue = 9200;
			// This is an explicit cast, not a copy: toolbarItems must already implement
			// IReadOnlyCollection, or the constructor throws InvalidCastException.
			SubWorkspaceToolbarItems = (IReadOnlyCollection<WorkspaceToolbarItem>)toolbarItems;

			UpdateTitle();
			UpdateTooltip();
		}

		#region IToolbarItemDrarivelPlugin

		public void UpdateState()
		{
			// Begins at Hidden. Nested groups are updated first, and their state is taken when the
			// current value's underlying number is 0, or when it is Disabled and theirs is
			// Enabled. Other items: Disabled sets Disabled and keeps looking, Enabled sets Enabled
			// and stops, Hidden changes nothing. Example: [Hidden, Disabled, Enabled] gives
			// Enabled, while a nested Enabled group followed by a Disabled plain item gives
			// Disabled.
			State toolBarState = State.Hidden;
			foreach (WorkspaceToolbarItem workspaceToolbarItem in SubWorkspaceToolbarItems)
			{
				if (workspaceToolbarItem is WorkspaceToolBarItemDRARIVELGroup toolbarItemDrarivelPlugin)
				{
					toolbarItemDrarivelPlugin.UpdateState();

					
					var itemToolBarState = toolbarItemDrarivelPlugin.State;
					if((int)toolBarState == 0 ||toolBarState == State.Disabled && itemToolBarState == State.Enabled)
						toolBarState = itemToolBarState;
				}
				else
				{
					if (workspaceToolbarItem.State == State.Disabled)
					{
						toolBarState = State.Disabled;
						continue;
					}

					if (workspaceToolbarItem.State == State.Enabled)
					{
						toolBarState = State.Enabled;
						break;
					}
				}
			}

			State = toolBarState;
		}

		#endregion

		private void _workspaceToolbarPluginGroup_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only title and tooltip changes are mirrored; other property names are ignored.
			if (e.PropertyName == WorkSpaceToolbarPluginGroup.PropertyNameTitle)
			{
				UpdateTitle();
				return;
			}
			if (e.PropertyName == WorkSpaceToolbarPluginGroup.PropertyNameTooltip)
			{
				UpdateTooltip();
			}
		}

		private void UpdateTitle()
		{
			Title = _workspaceToolbarPluginGroup.Title;
		}

		private void UpdateTooltip()
		{
			Tooltip = _workspaceToolbarPluginGroup.Tooltip;
		}

		protected override void Dispose(bool disposing)
		{
			if (!_disposed & disposing)
			{
				_disposed = true;

				_workspaceToolbarPluginGroup.PropertyChanged -= _workspaceToolbarPluginGroup_PropertyChanged;

				// The group owns its sub-items, so they are disposed along with it.
				foreach (WorkspaceToolbarItem subItem in SubWorkspaceToolbarItems)
				{
					subItem.Dispose();
				}
			}

			base.Dispose(disposing);
		}
	}
}
