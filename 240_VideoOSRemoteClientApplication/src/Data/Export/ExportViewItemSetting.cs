/*
 * Mutable settings holder for a view item offered for export: its original index, display name,
 * id, type and XML, plus flags about where it comes from.
 */
using System;

namespace VideoOS.RemoteClient.Application.Data.Export
{
	public class ExportViewItemSetting : IExportViewItemSetting
	{
		public int OriginalViewItemIndex { get; set; }
		public bool IsIOfflineViewItem { get; set; }
		public string DisplayName { get; set; }
		public Guid ViewItemId { get; set; }
		public Type ViewItemType { get; set; }
		public string ViewItemXml { get; set; }
		public bool OriginatesFromCurrentView { get; set; }
		
		public ExportViewItemSetting()
		{
			
		}
	}
}
