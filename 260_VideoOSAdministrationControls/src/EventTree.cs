using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using VideoOS.Administration.Client;
using VideoOS.Administration.Controls.Properties;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Definition;

namespace VideoOS.Administration.Controls
{
	/// <summary>
	/// Displays a tree of Event Types.
	/// </summary>
	public class EventTree : UltraTree
	{
		private ConfigurationManager configurationManager;
		private EventTypes eventTypes;
		private IContainer components;
		private Hashtable EventToTreeNode = new Hashtable();

		public EventTree()
		{
			MouseUp += MouseUpHandler;
			KeyUp += KeyUpHandler;
		}

		/// <summary>
		/// Read Event Types from configuration and build the tree.
		/// </summary>
		/// <param name="configurationManager"></param>
		/// <param name="imageList"></param>
		public void Load(ConfigurationManager configurationManager, ImageList imageList)
		{
			if (configurationManager == null)
			    throw new ArgumentNullException(nameof(configurationManager));

			ImageList = imageList;
			this.configurationManager = configurationManager;
			eventTypes = configurationManager.EventTypes;
			// Clearing the map together with Nodes lets Load be called again without duplicate-key
			// failures in CreateEventTypeNode.
			EventToTreeNode.Clear();
			Nodes.Clear();

			// ImageList must be non-null and hold at least 161 images, because indexes up to 160
			// are used below.
			Override.NodeAppearance.Image = ImageList.Images[41];

			Override.SortComparer = new TreeSortComparer();
			Override.Sort = SortType.Ascending;

			// Group nodes get a fresh Guid as key so their keys cannot clash with event type IDs;
			// they are not entered in EventToTreeNode, so only event types, DRARIVEL groups and
			// plug-ins can be selected or removed by ID.
			UltraTreeNode topNode = new UltraTreeNode(Guid.NewGuid().ToString(), Forms.TopNodeInTreeEvents);
			// Child groups under the top node sort descending, unlike the ascending default set
			// just above for the whole tree.
			topNode.Nodes.Override.Sort = SortType.Descending;
			Nodes.Add(topNode);

			// Hardware Events
			UltraTreeNode hwEvents = new UltraTreeNode(Guid.NewGuid().ToString(), Forms.NodeHardware);
			hwEvents.Override.NodeAppearance.Image = ImageList.Images[29];
			hwEvents.Nodes.Override.Sort = SortType.Descending;
			topNode.Nodes.Add(hwEvents);

			UltraTreeNode hwSpecific = new UltraTreeNode(Guid.NewGuid().ToString(), Forms.HardwareSpecificNode);
			hwSpecific.Override.NodeAppearance.Image = ImageList.Images[144];
			hwEvents.Nodes.Add(hwSpecific);

			UltraTreeNode hwBuiltin = new UltraTreeNode(Guid.NewGuid().ToString(), Forms.NodeBuiltin);
			hwBuiltin.Override.NodeAppearance.Image = ImageList.Images[146];
			hwEvents.Nodes.Add(hwBuiltin);

			// Device Events
			UltraTreeNode deviceEvents = new UltraTreeNode(Guid.NewGuid().ToString(), Forms.TopNodeInTreeDevices);
			deviceEvents.Override.NodeAppearance.Image = ImageList.Images[6];
			deviceEvents.Nodes.Override.Sort = SortType.Descending;
			topNode.Nodes.Add(deviceEvents);

			UltraTreeNode deviceSpecific = new UltraTreeNode(Guid.NewGuid().ToString(), Forms.DeviceSpecificNode);
			deviceSpecific.Override.NodeAppearance.Image = ImageList.Images[144];
			deviceEvents.Nodes.Add(deviceSpecific);

			UltraTreeNode deviceBuiltin = new UltraTreeNode(Guid.NewGuid().ToString(), Forms.NodeBuiltin);
			deviceBuiltin.Override.NodeAppearance.Image = ImageList.Images[146];
			deviceEvents.Nodes.Add(deviceBuiltin);

			// External events
			UltraTreeNode externalEvents = new UltraTreeNode(Guid.NewGuid().ToString(), Forms.TopNodeInExternalEvents);
			externalEvents.Override.NodeAppearance.Image = ImageList.Images[56];
			externalEvents.Nodes.Override.Sort = SortType.Descending;
			topNode.Nodes.Add(externalEvents);

			UltraTreeNode externalEventsBuiltin = new UltraTreeNode(Guid.NewGuid().ToString(), Forms.NodeBuiltin);
			externalEventsBuiltin.Override.NodeAppearance.Image = ImageList.Images[145];
			externalEvents.Nodes.Add(externalEventsBuiltin);

			UltraTreeNode externalEventsGeneric = new UltraTreeNode(Guid.NewGuid().ToString(), Forms.NodeGeneric);
			externalEventsGeneric.Override.NodeAppearance.Image = ImageList.Images[119];
			externalEvents.Nodes.Add(externalEventsGeneric);

			UltraTreeNode externalEventsUserDefined = new UltraTreeNode(Guid.NewGuid().ToString(), Forms.TopNodeInUserDefinedEvents);
			externalEventsUserDefined.Override.NodeAppearance.Image = ImageList.Images[56];
			externalEvents.Nodes.Add(externalEventsUserDefined);

			// Recording Server events
			UltraTreeNode recServerEvents = new UltraTreeNode(Guid.NewGuid().ToString(), Forms.TopNodeInTreeRecorders);
			recServerEvents.Override.NodeAppearance.Image = ImageList.Images[4];
			recServerEvents.Nodes.Override.Sort = SortType.Ascending;
			topNode.Nodes.Add(recServerEvents);

			// System Monitor node
			UltraTreeNode systemDashboardEvents = null;
			UltraTreeNode systemDashboardServerEvents = null;
			UltraTreeNode systemDashboardDeviceEvents = null;
			UltraTreeNode systemDashboardDiskEvents = null;
			UltraTreeNode systemDashboardStorageEvents = null;

			if (StaticApp.App.FeatureManager.IsFeatureLicensed("SystemMonitor"))
			{
				systemDashboardEvents = new UltraTreeNode(Guid.NewGuid().ToString(), Forms.TopNodeInTreeSystemMonitor);
				systemDashboardEvents.Override.NodeAppearance.Image = ImageList.Images[56];
				systemDashboardEvents.Nodes.Override.Sort = SortType.Descending;
				topNode.Nodes.Add(systemDashboardEvents);

				systemDashboardServerEvents = new UltraTreeNode(Guid.NewGuid().ToString(), Forms.TreeNodeServers);
				systemDashboardServerEvents.Override.NodeAppearance.Image = ImageList.Images[145];
				systemDashboardEvents.Nodes.Add(systemDashboardServerEvents);

				systemDashboardDeviceEvents = new UltraTreeNode(Guid.NewGuid().ToString(), Forms.TreeNodeDevices);
				systemDashboardDeviceEvents.Override.NodeAppearance.Image = ImageList.Images[145];
				systemDashboardEvents.Nodes.Add(systemDashboardDeviceEvents);

				systemDashboardDiskEvents = new UltraTreeNode(Guid.NewGuid().ToString(), Forms.TreeNodeDisk);
				systemDashboardDiskEvents.Override.NodeAppearance.Image = ImageList.Images[145];
				systemDashboardEvents.Nodes.Add(systemDashboardDiskEvents);

				systemDashboardStorageEvents = new UltraTreeNode(Guid.NewGuid().ToString(), Forms.TreeNodeStorage);
				systemDashboardStorageEvents.Override.NodeAppearance.Image = ImageList.Images[145];
				systemDashboardEvents.Nodes.Add(systemDashboardStorageEvents);
			}

			// Other events
			UltraTreeNode otherEvents = new UltraTreeNode(Guid.NewGuid().ToString(), Forms.TopNodeInTreeOther);
			otherEvents.Override.NodeAppearance.Image = ImageList.Images[160];
			otherEvents.Nodes.Override.Sort = SortType.Ascending;
			topNode.Nodes.Add(otherEvents);

			List<EventType> drarivelEventTypeNodes = new List<EventType>();

			foreach (EventType eventType in eventTypes.Values)
			{
				// Remove event types if feature is not licensed:
				if (eventType.ID == BuiltInEventTypes.EventIDs.BookmarkReferenceRequested && !StaticApp.App.FeatureManager.IsFeatureLicensed("Bookmarking"))
					continue;

				if ((eventType.ID == BuiltInEventTypes.EventIDs.RecordingsEvidenceLocked ||
				     eventType.ID == BuiltInEventTypes.EventIDs.RecordingsEvidenceUnlocked ||
				     eventType.ID == BuiltInEventTypes.EventIDs.EvidenceLockChanged) && !StaticApp.App.FeatureManager.IsFeatureLicensed("EvidenceLock")) {
    				continue;
    			}

				// A GeneratorType string that Enum.Parse rejects leaves generatorType at 0; unless
				// 0 is one of the listed members, the switch drops such an event type into default
				// and it is not shown.
				EventGeneratorType generatorType = 0;
				try
				{
					generatorType =
						(EventGeneratorType) Enum.Parse(typeof(EventGeneratorType), eventType.GeneratorType);
				}
				catch
				{
				}

				// Place this event type where it is supposed to be:
				switch (generatorType)
				{
				case EventGeneratorType.Analytics: // Ignore - not implemented
				case EventGeneratorType.AnalyticsEvents:
					break;
				case EventGeneratorType.External:
					deviceBuiltin.Nodes.Add(CreateEventTypeNode(eventType));
					break;
				case EventGeneratorType.ExternalEvent:
					deviceBuiltin.Nodes.Add(CreateEventTypeNode(eventType));
					break;
				case EventGeneratorType.Recorders:
					recServerEvents.Nodes.Add(CreateEventTypeNode(eventType));
					break;
				case EventGeneratorType.System:
					otherEvents.Nodes.Add(CreateEventTypeNode(eventType));
					break;
				case EventGeneratorType.UserDefinedEvent:
					// Subtypes other than Generic, System and UserDefined are not shown at all.
					switch (eventType.GeneratorSubtype)
					{
					case "Generic":
						externalEventsGeneric.Nodes.Add(CreateEventTypeNode(eventType));
						break;
					case "System":
						externalEventsBuiltin.Nodes.Add(CreateEventTypeNode(eventType));
						break;
					case "UserDefined":
						externalEventsUserDefined.Nodes.Add(CreateEventTypeNode(eventType));
						break;
					default:
						break;
					}

					break;
				case EventGeneratorType.Device:
					deviceSpecific.Nodes.Add(CreateEventTypeNode(eventType));
					break;
				case EventGeneratorType.Hardware:
					hwSpecific.Nodes.Add(CreateEventTypeNode(eventType));
					break;
				case EventGeneratorType.GenericEvent:             // Place in builtin
					hwBuiltin.Nodes.Add(CreateEventTypeNode(eventType));
					break;
				case EventGeneratorType.SystemDashboardExtension:
					if (StaticApp.App.FeatureManager.IsFeatureLicensed("SystemMonitor"))
					{
						// These subtype nodes exist only when SystemMonitor is licensed, which is
						// checked again here; without that check the Add calls would hit null
						// nodes.
						if (eventType.GeneratorSubtype == SystemDashboardEventGeneratorSubtypeName.Server)
							systemDashboardServerEvents.Nodes.Add(CreateEventTypeNode(eventType));
						else if (eventType.GeneratorSubtype == SystemDashboardEventGeneratorSubtypeName.Disk)
							systemDashboardDiskEvents.Nodes.Add(CreateEventTypeNode(eventType));
						else if (eventType.GeneratorSubtype == SystemDashboardEventGeneratorSubtypeName.Storage)
							systemDashboardStorageEvents.Nodes.Add(CreateEventTypeNode(eventType));
						else if (eventType.GeneratorSubtype == SystemDashboardEventGeneratorSubtypeName.Device)
							systemDashboardDeviceEvents.Nodes.Add(CreateEventTypeNode(eventType));
					}
					break;
				case EventGeneratorType.DRARIVELEvent:    // Create DRARIVEL node
				case EventGeneratorType.DRARIVELExternalEvent:    // Create DRARIVEL node
					drarivelEventTypeNodes.Add(eventType);
					break;
				default:
					break;
				}
			}

			//Add DRARIVEL EventTypes and plug-ins:
			AddDRARIVELNodes(topNode, drarivelEventTypeNodes, ImageList.Images[146]);


			topNode.Expanded = true;

			// Passing null selects Nodes[0], the top node just added, so the tree always opens
			// with a selection.
			SelectEventTypeNode(null);
		}

		/// <summary>
		/// Add DRARIVEL specific type nodes to the matching DRARIVEL system nodes hierarchy
		/// </summary>
		/// <param name="drarivelEventTypeNodes">The DRARIVEL specific event types; their parent -> child relationship comes from <see cref="EventType.GeneratorId"/> and <see cref="EventType.Definition.GeneratorGroupId"/></param>
		/// <param name="GroupIcon">The optional icon to be placed next to event groups. Will not be applied for plug-ins and event types</param>
		private void AddDRARIVELNodes(UltraTreeNode root, List<EventType> drarivelEventTypeNodes, Image GroupIcon) 
		{
			Dictionary<Guid, UltraTreeNode> DRARIVELTreeNodes = new Dictionary<Guid, UltraTreeNode>();

			foreach (EventType item in drarivelEventTypeNodes)
			{
				// Find what belongs where
				Guid pluginCollectionNodeId = Guid.Parse(item.GeneratorId);

				// Ensure plugin/collection node
				if (!DRARIVELTreeNodes.ContainsKey(pluginCollectionNodeId))
				{
					// Add
					DRARIVELEventInfo drarivelEventInfo = DRARIVELItemFormatHelper.FormatPluginName(pluginCollectionNodeId, item.Definition.GeneratorName);
					UltraTreeNode pluginNameNode = CreateEventTypeNode(null, pluginCollectionNodeId, drarivelEventInfo.Name, drarivelEventInfo.Icon);
					DRARIVELTreeNodes.Add(pluginCollectionNodeId, pluginNameNode);
					root.Nodes.Add(pluginNameNode);
				}

				// Ensure group node
				if (Guid.TryParse(item.Definition.GeneratorGroupId, out Guid groupId) && !DRARIVELTreeNodes.ContainsKey(groupId))
				{
					// Add
					DRARIVELEventInfo drarivelEventInfo = DRARIVELItemFormatHelper.FormatDRARIVELEventGroup(groupId, item.Definition.GeneratorGroupName, pluginCollectionNodeId);
					UltraTreeNode groupNameNode = CreateEventTypeNode(null, groupId, drarivelEventInfo.Name, GroupIcon); // Include the Group icon
					DRARIVELTreeNodes.Add(groupId, groupNameNode);
					// The group node is hung under the plug-in node of the first event type that
					// names this group; later event types with the same group ID but another
					// GeneratorId still land in this group.
					DRARIVELTreeNodes[pluginCollectionNodeId].Nodes.Add(groupNameNode);
				}

				// Add event types under correct parent
				if (!groupId.Equals(Guid.Empty)) //Has group
				{
					DRARIVELEventInfo drarivelEventInfo = DRARIVELItemFormatHelper.FormatDRARIVELEventType(item, DRARIVELTreeNodes[groupId].Text);
					DRARIVELTreeNodes[groupId].Nodes.Add(CreateEventTypeNode(item, item.ID, drarivelEventInfo.Name, null)); // Do not include the friendly icon
				}
				else // No group, add under plugin node
				{
					DRARIVELEventInfo drarivelEventInfo = DRARIVELItemFormatHelper.FormatDRARIVELEventType(item, DRARIVELTreeNodes[pluginCollectionNodeId].Text);
					DRARIVELTreeNodes[pluginCollectionNodeId].Nodes.Add(CreateEventTypeNode(item, item.ID, drarivelEventInfo.Name, null)); // Do not include the friendly icon
				}
			}
		}

		private UltraTreeNode CreateEventTypeNode(EventType eventType)
		{
			var displayName = EventTypesResourceHelper.GetEventTypeDisplayName(eventType, CultureInfo.CurrentUICulture);

			Image icon = null;
			// Only user-defined event types get an icon here; other event types keep the tree-wide
			// default image set in Load.
			if (eventType.GeneratorType.Equals(EventGeneratorType.UserDefinedEvent.ToString()))
			{
				if (eventType.GeneratorSubtype.Equals(EventGeneratorSubtype.System.ToString()))
				{
					icon = ImageList.Images[119];
				}
				else
				{
					icon = ImageList.Images[56];
				}
			}
			return CreateEventTypeNode(eventType, eventType.ID, displayName, icon);
		}

		/// <summary>
		/// Creates internal event node object
		/// </summary>
		/// <param name="eventType">The event type which the node represents. Can be null for groups and plug-ins</param>
		/// <param name="eventId">The Guid that identifies the event type</param>
		/// <param name="eventName">The visual name of the node</param>
		/// <param name="icon">Optional icon to place first before name in nodes</param>
		/// <returns>Assembled UltraTreeNode object with all required prerequisites for internal management</returns>
		private UltraTreeNode CreateEventTypeNode(EventType eventType, Guid eventId, string eventName, Image icon)
		{
			var treeNode = new UltraTreeNode(eventId.ToString(), eventName);
			if(icon!=null)
				treeNode.Override.NodeAppearance.Image = icon;
			treeNode.Tag = eventType;
			// EventToTreeNode is keyed by event ID; Hashtable.Add throws on a duplicate key, so
			// two event types, groups or plug-ins sharing one Guid make Load fail partway, leaving
			// the tree half built.
			EventToTreeNode.Add(eventId, treeNode);
			return treeNode;
		}

		/// <summary>
		/// Selects an Event Type as active node.
		/// </summary>
		/// <param name="eventType"></param>
		public void SelectEventTypeNode(EventType eventType)
		{
			UltraTreeNode treeNode;
			if (eventType == null)
				treeNode = Nodes[0];
			else
				treeNode = (UltraTreeNode)EventToTreeNode[eventType.ID];
			if (treeNode == null)
				return;

			// Clearing and setting Selected again forces the selection to be re-applied even when
			// the node was already selected.
			if (treeNode.Selected)
				treeNode.Selected = false;
			treeNode.Selected = true;

			if (ActiveNode != treeNode)
				ActiveNode = treeNode;
			treeNode.BringIntoView();
		}

		/// <summary>
		/// Removes an event type node from the tree.
		/// </summary>
		/// <param name="eventType"></param>
		public void RemoveEventTypeNode(EventType eventType)
		{
			if (eventType == null)
				throw new ArgumentNullException(nameof(eventType));

			((UltraTreeNode)EventToTreeNode[eventType.ID]).Remove();
			EventToTreeNode.Remove(eventType.ID);
		}

		private void MouseUpHandler(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				Point point = new Point(e.X, e.Y);
				UltraTreeNode treeNode = GetNodeFromPoint(point);

				if (treeNode == null)
					return;

				// The tree may refuse the selection, for example when a selection-change handler
				// cancels it; in that case no popup is raised.
				treeNode.Selected = true;
				if (!treeNode.Selected)
					return;

				ActiveNode = treeNode;

				// The handler receives screen coordinates so a context menu can be shown directly
				// at the click.
				Point screenPoint = PointToScreen(point);

				if (ShowPopup != null)
					ShowPopup(this, new EventTreeShowPopupEventArgs(screenPoint));
			}
		}

		private void KeyUpHandler(object sender, KeyEventArgs e)
		{
			// Keys.Apps is the keyboard context-menu key; the popup is placed at the bottom-left
			// corner of the first selected node.
			if ((e.KeyCode == Keys.Apps) && (SelectedNodes.Count > 0))
			{
				UltraTreeNode selectedNode = SelectedNodes[0];
				// UIElement can be null for a node that has not been drawn, such as one scrolled
				// out of view.
				var nodeElement = selectedNode.UIElement;
				Point clientPoint = nodeElement != null ? new Point(nodeElement.Rect.Left, nodeElement.Rect.Bottom) : Point.Empty;
				Point point = PointToScreen(clientPoint);

				if (ShowPopup != null)
					ShowPopup(this, new EventTreeShowPopupEventArgs(point));
			}
		}

		public delegate void ShowPopupEventHandler(object Sender, EventTreeShowPopupEventArgs e);
		public event ShowPopupEventHandler ShowPopup;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			// components is never assigned in this class, so only base disposal takes effect
			// unless something sets it.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		[ExcludeFromCodeCoverage]
		private void InitializeComponent()
		{
			UltraTreeColumnSet ultraTreeColumnSet1 = new UltraTreeColumnSet();
			((ISupportInitialize)(this)).BeginInit();
			SuspendLayout();
			ColumnSettings.RootColumnSet = ultraTreeColumnSet1;
			((ISupportInitialize)(this)).EndInit();
			ResumeLayout(false);

		}
		#endregion
	}

	/// <summary>
	/// Carries the screen position where the context menu for the tree should appear.
	/// </summary>
	public class EventTreeShowPopupEventArgs : EventArgs
	{
		private Point point;

		public EventTreeShowPopupEventArgs(Point point)
		{
			this.point = point;
		}

		public Point Point
		{
			get { return point; }
		}
	}
}
