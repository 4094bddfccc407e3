/*
 * Adapts an access control unit to the filter tree item interface: icon, id and name come straight
 * from the unit, and the unit's parent is wrapped in a new adapter on every read. It reports no
 * top-level parent, no children and never a custom item.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.UI.Common.WPF.FilterTree;

namespace VideoOS.AccessControl.Plugin.UI.CameraToDoorMapper
{
	internal class FilterTreeItemContent : IFilterTreeItemContent
	{
		private AccessControlUnit _unit;
		public FilterTreeItemContent(AccessControlUnit unit)
		{
			_unit = unit;
		}

		public Image Icon => _unit.Icon;
		public Guid Id => _unit.Id;
		public string Name => _unit.Name;
		public IFilterTreeItemContent Parent => _unit.Parent == null ? null : new FilterTreeItemContent(_unit.Parent);
		public IFilterTreeItemContent TopLevelParent => null;
		public bool IsCustomItem => false;
		public IEnumerable<IFilterTreeItemContent> Children => null;
	}
}
