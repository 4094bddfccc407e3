using System;

namespace VideoOS.RemoteClient.Application.Data.Export
{
	/// <summary>
	/// The view item that an export setting comes from; see <see cref="ExportViewItemSetting"/>.
	/// </summary>
	public interface IExportViewItemSetting
	{
		int OriginalViewItemIndex { get; }

		bool IsIOfflineViewItem { get; }

		string DisplayName { get; }

		Guid ViewItemId { get; }

		Type ViewItemType { get; }

		string ViewItemXml { get; }

		bool OriginatesFromCurrentView { get; }
	}
}
