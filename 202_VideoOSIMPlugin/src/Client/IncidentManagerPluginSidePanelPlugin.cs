/*
 * Registers a side panel, titled with the localized Incidents string, that hosts the incident side
 * panel control. It is offered in the built-in Live, Playback and Sequence Explorer workspaces, in
 * the Normal state only. Init and Close do nothing here, because the generated control does its
 * own setup and teardown.
 */
using System;
using System.Collections.Generic;
using VideoOS.IM.Plugin.Localization.Resources;
using VideoOS.Platform;
using VideoOS.Platform.Client;

namespace VideoOS.IM.Plugin.Client
{
	public class IncidentManagerPluginSidePanelPlugin : SidePanelPlugin
	{
		public override void Init() { }
		public override void Close() { }

		/// <summary>
		/// Each call creates a new control; that control's Init and Close manage its subscriptions.
		/// </summary>
		public override SidePanelWpfUserControl GenerateWpfUserControl()
		{
			return new IncidentManagerPluginSidePanelWpfUserControl();
		}

		public override Guid Id
		{
			get { return IncidentManagerPluginDefinition.IncidentManagerPluginSidePanel; }
		}

		public override string Name => Strings.Incidents;

		public override List<SidePanelPlaceDefinition> SidePanelPlaceDefinitions
		{
			get
			{
				// A new list of three placements is built on every read.
				return new List<SidePanelPlaceDefinition>(new[]
				{
					new SidePanelPlaceDefinition
					{
						WorkSpaceId = ClientControl.LiveBuildInWorkSpaceId,
						WorkSpaceStates = new List<WorkSpaceState> { WorkSpaceState.Normal }
					},
					new SidePanelPlaceDefinition
					{
						WorkSpaceId = ClientControl.PlaybackBuildInWorkSpaceId,
						WorkSpaceStates =  new List<WorkSpaceState> { WorkSpaceState.Normal }
					},
					new SidePanelPlaceDefinition
					{
						WorkSpaceId = ClientControl.SequenceExplorerBuildInWorkSpaceId,
						WorkSpaceStates = new List<WorkSpaceState> { WorkSpaceState.Normal }
					}
				});
			}
		}
	}
}
