using System;
using System.Drawing;
using VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings;
using VideoOS.Platform.Client;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmPreView
{
	/// <summary>
	/// Alarm preview item
	/// </summary>
	public class AlarmPreviewItemPlugin : ViewItemPlugin
	{
		/// <summary>
		/// Identification
		/// </summary>
		public override Guid Id => AlarmPluginDefinition.AlarmPreviewItemPluginId;

		/// <summary>
		/// Icon used in view item explorer
		/// </summary>
		public override Image Icon => AlarmPluginDefinition._treeNodeImagePreview;

		/// <summary>
		/// Name used in preview item explorer
		/// </summary>
		public override string Name => StringResources.AlarmPreViewPluginName;

		/// <summary>
		/// Indication if item supports camera print function
		/// </summary>
		public override bool IsPrintEnabled=>false;

		/// <summary>
		/// Called when the plugin must be initialized.
		/// </summary>
		public override void Init()
		{
		}

		/// <summary>
		/// Called when the plugin must be closed. Use this to free up resources.
		/// </summary>
		public override void Close()
		{
		}

		/// <summary>
		/// Generate ViewItem manager - will be called when a new instance of the ViewItem is needed.
		/// </summary>
		/// <returns></returns>
		public override ViewItemManager GenerateViewItemManager()
		{
			// A fresh manager is returned on every call, so each tile instance gets its own
			// manager and keeps no state shared with other tiles. The plugin itself holds no
			// resources, which is why Init and Close are left empty.
			return new AlarmPreviewItemManager();
		}
	}
}
