/*
 * Enables every view item unconditionally; ViewToolStripDropdown uses it when no other enabler is
 * passed.
 */
using VideoOS.RemoteClient.Application.Data.Configuration;

namespace VideoOS.RemoteClient.Application.UI.Common.ViewMenuItems.ItemEnablers
{
	internal class ViewItemButtonEnabler : IViewItemButtonEnabler
	{
		#region Implementation of IViewItemButtonEnabler

		public bool ItemIsEnabled(ViewItemBase viewItem)
		{
			return true;
		}

		#endregion
	}
}
