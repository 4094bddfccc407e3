/*
 * Declares the Incident Manager view item type: its Id comes from the plugin definition, and its
 * icon and name are fixed. Each call to GenerateViewItemManager creates a separate
 * IncidentManagerPluginViewItemManager, so every view item keeps its own settings.
 */
using System;
using System.Drawing;
using VideoOS.Platform.Client;

namespace VideoOS.IM.Plugin.Client
{
	public class IncidentManagerPluginViewItemPlugin : ViewItemPlugin
	{
		public IncidentManagerPluginViewItemPlugin() { }

		public override void Init()	{}
		public override void Close() {}

		public override Guid Id => IncidentManagerPluginDefinition.IncidentManagerViewItemPlugin;

		public override Image Icon => Properties.Resources.IncidentManager;

		public override string Name => "Incident Manager Plugin";

		public override ViewItemManager GenerateViewItemManager()
		{
			return new IncidentManagerPluginViewItemManager();
		}
	}
}
