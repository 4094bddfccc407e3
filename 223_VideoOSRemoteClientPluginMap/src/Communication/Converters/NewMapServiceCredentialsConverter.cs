/*
 * Rebuilds map-service and status-service data objects by copying each simple field into a newly
 * created object and sending nested objects and arrays back through the matching converter method
 * of this class. Every method follows one pattern. A null input yields null. Otherwise a new
 * object is built, and it is returned if its runtime type equals stopType; if not, it goes with
 * stopType to the base class's method of the same name. Nested conversions pass the target type
 * itself as stopType, so they finish inside this class and never reach the base. ExtensionData and
 * other directly assigned references end up shared between input and output.
 */
using System;

using VideoOS.Platform.Client;

using VideoOS.RemoteClient.Application;

using VideoOS.RemoteClient.Plugin.Map.Communication.Client;
using MapCommandCredentials = VideoOS.EventServer.Communication.Map.Client;
using StatusCommandCredentials = VideoOS.EventServer.Communication.Status.Client;

namespace VideoOS.RemoteClient.Plugin.Map.Communication.Converters
{
/// <summary>
/// The MapCommandCredentials and StatusCommandCredentials aliases name the same namespaces that the
/// inputs are cast to. For every type handled here, the input and the result are therefore of the
/// same type, and each override produces a fresh instance. Each override converts one step and
/// hands the result to the base override only when stopType names a type other than the one it
/// builds.
/// </summary>
public class NewMapServiceCredentialsConverter : NewMapServiceTokenConverter
{
	/// <summary>
	/// Copies a visual element field by field. Its three TypeID references, ID, RelationID and
	/// VisualOwnerID, each go through ConvertToNewTypeId, so each becomes its own new TypeID
	/// instance, or stays null if it was null. The input must be a Map.Client.VisualElement at run
	/// time; anything else makes the cast throw InvalidCastException.
	/// </summary>
	public override object ConvertToNewVisualElement(object oldVisualElement, Type stopType)
	{
		if (oldVisualElement != null)
		{
			MapCommandCredentials.VisualElement newVisualElement = new MapCommandCredentials.VisualElement();
			VideoOS.EventServer.Communication.Map.Client.VisualElement oldVisualElement1 = (VideoOS.EventServer.Communication.Map.Client.VisualElement)oldVisualElement;
			// If the input has no Bounds, the new element's Bounds is left as its constructor sets
			// it. Otherwise a new Bounds is built, and each corner position is converted
			// separately, with a null corner staying null.
			if (oldVisualElement1.Bounds != null)
			{
				newVisualElement.Bounds = new MapCommandCredentials.Bounds();
				newVisualElement.Bounds.ExtensionData = oldVisualElement1.Bounds.ExtensionData;
				newVisualElement.Bounds.IsRealGPS = oldVisualElement1.Bounds.IsRealGPS;
				newVisualElement.Bounds.LowerRightPosition = (MapCommandCredentials.Position)ConvertToNewPosition(oldVisualElement1.Bounds.LowerRightPosition, typeof(MapCommandCredentials.Position));
				newVisualElement.Bounds.UpperLeftOrCenterPosition = (MapCommandCredentials.Position)ConvertToNewPosition(oldVisualElement1.Bounds.UpperLeftOrCenterPosition, typeof(MapCommandCredentials.Position));
			}
			newVisualElement.DisplayXML = oldVisualElement1.DisplayXML;
			newVisualElement.ExtensionData = oldVisualElement1.ExtensionData;
			newVisualElement.ID = (MapCommandCredentials.TypeID)ConvertToNewTypeId(oldVisualElement1.ID, typeof(MapCommandCredentials.TypeID));
			newVisualElement.Name = oldVisualElement1.Name;
			newVisualElement.RelationID = (MapCommandCredentials.TypeID)ConvertToNewTypeId(oldVisualElement1.RelationID, typeof(MapCommandCredentials.TypeID));
			newVisualElement.Timestamp = oldVisualElement1.Timestamp;
			newVisualElement.VisualOwnerID = (MapCommandCredentials.TypeID)ConvertToNewTypeId(oldVisualElement1.VisualOwnerID, typeof(MapCommandCredentials.TypeID));
			// Example: when ConvertToNewVisualElements calls this with
			// typeof(MapCommandCredentials.VisualElement), the runtime type matches and the copy
			// is returned here. Any other stopType sends the copy on to the base class.
			if (newVisualElement.GetType() == stopType)
				return newVisualElement;
			else
				return base.ConvertToNewVisualElement(newVisualElement, stopType);
		}
		else
			return null;
	}
	/// <summary>
	/// Builds a new array of the same length and converts each element into the same index. Null
	/// entries stay null, and an empty input gives an empty array. Elements are cast one at a time,
	/// so a plain object[] holding visual elements is accepted.
	/// </summary>
	public override object[] ConvertToNewVisualElements(object[] oldVisualElements, Type stopType)
	{
		if (oldVisualElements != null)
		{
			MapCommandCredentials.VisualElement[] newVisualElements = new MapCommandCredentials.VisualElement[oldVisualElements.Length];
			for (int newVisualElementsNo = 0; newVisualElementsNo < newVisualElements.Length; newVisualElementsNo++)
				newVisualElements[newVisualElementsNo] = (MapCommandCredentials.VisualElement)ConvertToNewVisualElement(oldVisualElements[newVisualElementsNo], typeof(MapCommandCredentials.VisualElement));
			// The check compares against an array type, for example
			// typeof(MapCommandCredentials.VisualElement[]). Passing the element type as stopType
			// can never match here, so the array would always go on to the base.
			if (newVisualElements.GetType() == stopType)
				return newVisualElements;
			else
				return base.ConvertToNewVisualElements(newVisualElements, stopType);
		}
		else
			return null;
	}

	/// <summary>
	/// Copies the four TypeID fields into a new instance. ExtensionData, ID, ServerID and Type are
	/// assigned directly, with no conversion of their values.
	/// </summary>
	public override object ConvertToNewTypeId(object oldTypeId, Type stopType)
	{
		if (oldTypeId != null)
		{
			MapCommandCredentials.TypeID newTypeID = new MapCommandCredentials.TypeID();
			VideoOS.EventServer.Communication.Map.Client.TypeID oldTypeID = (VideoOS.EventServer.Communication.Map.Client.TypeID)oldTypeId;
			newTypeID.ExtensionData = oldTypeID.ExtensionData;
			newTypeID.ID = oldTypeID.ID;
			newTypeID.ServerID = oldTypeID.ServerID;
			newTypeID.Type = oldTypeID.Type;
			if (newTypeID.GetType() == stopType)
				return newTypeID;
			else
				return base.ConvertToNewTypeId(newTypeID, stopType);
		}
		else
			return null;
	}

	/// <summary>
	/// Uses the same index-by-index pattern as the other array converters. Each element is
	/// converted with the element type as stopType, so no single element reaches the base; only the
	/// finished array may.
	/// </summary>
	public override object[] ConvertToNewTypeIds(object[] oldTypeIds, Type stopType)
	{
		if (oldTypeIds != null)
		{
			MapCommandCredentials.TypeID[] newTypeIDs = new MapCommandCredentials.TypeID[oldTypeIds.Length];
			for (int newTypeIDsNo = 0; newTypeIDsNo < newTypeIDs.Length; newTypeIDsNo++)
				newTypeIDs[newTypeIDsNo] = (MapCommandCredentials.TypeID)ConvertToNewTypeId(oldTypeIds[newTypeIDsNo], typeof(MapCommandCredentials.TypeID));
			if (newTypeIDs.GetType() == stopType)
				return newTypeIDs;
			else
				return base.ConvertToNewTypeIds(newTypeIDs, stopType);
		}
		else
			return null;
	}


	/// <summary>
	/// Copies Altitude, Angle, Latitude and Longitude unchanged. No unit or coordinate conversion
	/// happens, so a position keeps exactly the numbers it came with.
	/// </summary>
	public override object ConvertToNewPosition(object oldPosition, Type stopType)
	{
		if (oldPosition != null)
		{
			MapCommandCredentials.Position newPosition = new MapCommandCredentials.Position();
			VideoOS.EventServer.Communication.Map.Client.Position oldPosition1 = (VideoOS.EventServer.Communication.Map.Client.Position)oldPosition;
			newPosition.Altitude = oldPosition1.Altitude;
			newPosition.Angle = oldPosition1.Angle;
			newPosition.ExtensionData = oldPosition1.ExtensionData;
			newPosition.Latitude = oldPosition1.Latitude;
			newPosition.Longitude = oldPosition1.Longitude;
			if (newPosition.GetType() == stopType)
				return newPosition;
			else
				return base.ConvertToNewPosition(newPosition, stopType);
		}
		else
			return null;
	}

	/// <summary>
	/// Copies a tree entry. IsCyclic and Name pass through unchanged, while ID and VisualOwnerID
	/// are rebuilt through ConvertToNewTypeId and stay null when null.
	/// </summary>
	public override object ConvertToNewTypeForTree(object oldTypeForTree, Type stopType)
	{
		if (oldTypeForTree != null)
		{
			MapCommandCredentials.TypeForTree newTypeForTree = new MapCommandCredentials.TypeForTree();
			VideoOS.EventServer.Communication.Map.Client.TypeForTree oldTypeForTree1 = (VideoOS.EventServer.Communication.Map.Client.TypeForTree)oldTypeForTree;
			newTypeForTree.ExtensionData = oldTypeForTree1.ExtensionData;
			newTypeForTree.ID = (MapCommandCredentials.TypeID)ConvertToNewTypeId(oldTypeForTree1.ID, typeof(MapCommandCredentials.TypeID));
			newTypeForTree.IsCyclic = oldTypeForTree1.IsCyclic;
			newTypeForTree.Name = oldTypeForTree1.Name;
			newTypeForTree.VisualOwnerID = (MapCommandCredentials.TypeID)ConvertToNewTypeId(oldTypeForTree1.VisualOwnerID, typeof(MapCommandCredentials.TypeID));
			if (newTypeForTree.GetType() == stopType)
				return newTypeForTree;
			else
				return base.ConvertToNewTypeForTree(newTypeForTree, stopType);
		}
		else
			return null;
	}

	/// <summary>
	/// Converts each tree entry into the same index of a new array of equal length, keeping null
	/// entries as null.
	/// </summary>
	public override object[] ConvertToNewTypeForTrees(object[] oldTypeForTrees, Type stopType)
	{
		if (oldTypeForTrees != null)
		{
			MapCommandCredentials.TypeForTree[] newTypeForTrees = new MapCommandCredentials.TypeForTree[oldTypeForTrees.Length];
			for (int newTypeForTreesNo = 0; newTypeForTreesNo < newTypeForTrees.Length; newTypeForTreesNo++)
				newTypeForTrees[newTypeForTreesNo] = (MapCommandCredentials.TypeForTree)ConvertToNewTypeForTree(oldTypeForTrees[newTypeForTreesNo], typeof(MapCommandCredentials.TypeForTree));
			if (newTypeForTrees.GetType() == stopType)
				return newTypeForTrees;
			else
				return base.ConvertToNewTypeForTrees(newTypeForTrees, stopType);
		}
		else
			return null;
	}

	/// <summary>
	/// Copies Changed and Timestamp. This type has no nested objects, so nothing is passed to
	/// another converter.
	/// </summary>
	public override object ConvertToNewTypeChanged(object oldTypeChanged, Type stopType)
	{
		if (oldTypeChanged != null)
		{
			MapCommandCredentials.TypeChanged newTypeChanged = new MapCommandCredentials.TypeChanged();
			VideoOS.EventServer.Communication.Map.Client.TypeChanged oldTypeChanged1 = (VideoOS.EventServer.Communication.Map.Client.TypeChanged)oldTypeChanged;
			newTypeChanged.Changed = oldTypeChanged1.Changed;
			newTypeChanged.ExtensionData = oldTypeChanged1.ExtensionData;
			newTypeChanged.Timestamp = oldTypeChanged1.Timestamp;
			if (newTypeChanged.GetType() == stopType)
				return newTypeChanged;
			else
				return base.ConvertToNewTypeChanged(newTypeChanged, stopType);
		}
		else
			return null;
	}

	/// <summary>
	/// Copies Deleted and converts the contained element through ConvertToNewVisualElement, with
	/// the element type as stopType. A change entry whose VisualElement is null keeps it null.
	/// </summary>
	public override object ConvertToNewVisualElementChange(object oldVisualElementChange, Type stopType)
	{
		if (oldVisualElementChange != null)
		{
			MapCommandCredentials.VisualElementChange newVisualElementChange = new MapCommandCredentials.VisualElementChange();
			VideoOS.EventServer.Communication.Map.Client.VisualElementChange oldVisualElementChange1 = (VideoOS.EventServer.Communication.Map.Client.VisualElementChange)oldVisualElementChange;
			newVisualElementChange.Deleted = oldVisualElementChange1.Deleted;
			newVisualElementChange.ExtensionData = oldVisualElementChange1.ExtensionData;
			newVisualElementChange.VisualElement = (MapCommandCredentials.VisualElement)ConvertToNewVisualElement(oldVisualElementChange1.VisualElement, typeof(MapCommandCredentials.VisualElement));
			if (newVisualElementChange.GetType() == stopType)
				return newVisualElementChange;
			else
				return base.ConvertToNewVisualElementChange(newVisualElementChange, stopType);
		}
		else
			return null;
	}

	/// <summary>
	/// Converts each change entry at its own index. Each entry in turn converts its own visual
	/// element, which converts that element's TypeIDs and positions.
	/// </summary>
	public override object[] ConvertToNewVisualElementChanges(object[] oldVisualElementChanges, Type stopType)
	{
		if (oldVisualElementChanges != null)
		{
			MapCommandCredentials.VisualElementChange[] newVisualElementChanges = new MapCommandCredentials.VisualElementChange[oldVisualElementChanges.Length];
			for (int newVisualElementChangesNo = 0; newVisualElementChangesNo < newVisualElementChanges.Length; newVisualElementChangesNo++)
				newVisualElementChanges[newVisualElementChangesNo] = (MapCommandCredentials.VisualElementChange)ConvertToNewVisualElementChange(oldVisualElementChanges[newVisualElementChangesNo], typeof(MapCommandCredentials.VisualElementChange));
			if (newVisualElementChanges.GetType() == stopType)
				return newVisualElementChanges;
			else
				return base.ConvertToNewVisualElementChanges(newVisualElementChanges, stopType);
		}
		else
			return null;
	}

	/// <summary>
	/// Converts each plug-in through ConvertToNewMapPlugin, which in turn converts that plug-in's
	/// MapPlugInTypes array, so one call copies two levels of plug-in data.
	/// </summary>
	public override object[] ConvertToNewMapPlugins(object[] oldMapPlugins, Type stopType)
	{
		if (oldMapPlugins != null)
		{
			MapCommandCredentials.MapPlugIn[] newMapPlugIns = new MapCommandCredentials.MapPlugIn[oldMapPlugins.Length];
			// The whole input array is cast at once, so it must really be a
			// VideoOS.EventServer.Communication.Map.Client.MapPlugIn[]. An object[] that only holds plug-ins fails here with
			// InvalidCastException. ConvertToNewVisualElements casts each element instead and
			// accepts a plain object[].
			VideoOS.EventServer.Communication.Map.Client.MapPlugIn[] oldMapPlugIns = (VideoOS.EventServer.Communication.Map.Client.MapPlugIn[])oldMapPlugins;
			for (int newMapPlugInsNo = 0; newMapPlugInsNo < newMapPlugIns.Length; newMapPlugInsNo++)
				newMapPlugIns[newMapPlugInsNo] = (MapCommandCredentials.MapPlugIn)ConvertToNewMapPlugin(oldMapPlugIns[newMapPlugInsNo], typeof(MapCommandCredentials.MapPlugIn));
			if (newMapPlugIns.GetType() == stopType)
				return newMapPlugIns;
			else
				return base.ConvertToNewMapPlugins(newMapPlugIns, stopType);
		}
		else
			return null;
	}


	/// <summary>
	/// Icon, ID and Name are assigned as they are. Only MapPlugInTypes is rebuilt, and its stopType
	/// is the array type, so the converted array comes straight back from
	/// ConvertToNewMapPluginTypes.
	/// </summary>
	public override object ConvertToNewMapPlugin(object oldMapPlugin, Type stopType)
	{
		if (oldMapPlugin != null)
		{
			MapCommandCredentials.MapPlugIn newMapPlugIn = new MapCommandCredentials.MapPlugIn();
			VideoOS.EventServer.Communication.Map.Client.MapPlugIn oldMapPlugIn = (VideoOS.EventServer.Communication.Map.Client.MapPlugIn)oldMapPlugin;
			newMapPlugIn.ExtensionData = oldMapPlugIn.ExtensionData;
			newMapPlugIn.Icon = oldMapPlugIn.Icon;
			newMapPlugIn.ID = oldMapPlugIn.ID;
			newMapPlugIn.MapPlugInTypes = (MapCommandCredentials.MapPlugInType[])ConvertToNewMapPluginTypes(oldMapPlugIn.MapPlugInTypes, typeof(MapCommandCredentials.MapPlugInType[]));
			newMapPlugIn.Name = oldMapPlugIn.Name;
			if (newMapPlugIn.GetType() == stopType)
				return newMapPlugIn;
			else
				return base.ConvertToNewMapPlugin(newMapPlugIn, stopType);
		}
		else
			return null;
	}


	/// <summary>
	/// Like ConvertToNewMapPlugins, this casts the whole array at once, so the runtime array must
	/// be a Map.Client.MapPlugInType[]. A null array returns null before the cast is reached.
	/// </summary>
	public override object[] ConvertToNewMapPluginTypes(object[] oldMapPluginTypes, Type stopType)
	{
		if (oldMapPluginTypes != null)
		{
			MapCommandCredentials.MapPlugInType[] newMapPlugInTypes = new MapCommandCredentials.MapPlugInType[oldMapPluginTypes.Length];
			VideoOS.EventServer.Communication.Map.Client.MapPlugInType[] oldMapPlugInTypes = (VideoOS.EventServer.Communication.Map.Client.MapPlugInType[])oldMapPluginTypes;

			for (int newMapPlugInTypesNo = 0; newMapPlugInTypesNo < newMapPlugInTypes.Length; newMapPlugInTypesNo++)
				newMapPlugInTypes[newMapPlugInTypesNo] = (MapCommandCredentials.MapPlugInType)ConvertToNewMapPluginType(oldMapPlugInTypes[newMapPlugInTypesNo], typeof(MapCommandCredentials.MapPlugInType));
			if (newMapPlugInTypes.GetType() == stopType)
				return newMapPlugInTypes;
			else
				return base.ConvertToNewMapPluginTypes(newMapPlugInTypes, stopType);
		}
		else
			return null;
	}

	/// <summary>
	/// Copies DefaultIcon, Description, ExtensionData, ID and Name unchanged. This is the innermost
	/// step of plug-in conversion and calls no other converter.
	/// </summary>
	public override object ConvertToNewMapPluginType(object oldMapPluginType, Type stopType)
	{
		if (oldMapPluginType != null)
		{
			MapCommandCredentials.MapPlugInType newMapPlugInType = new MapCommandCredentials.MapPlugInType();
			VideoOS.EventServer.Communication.Map.Client.MapPlugInType oldMapPlugInType = (VideoOS.EventServer.Communication.Map.Client.MapPlugInType)oldMapPluginType;
			newMapPlugInType.DefaultIcon = oldMapPlugInType.DefaultIcon;
			newMapPlugInType.Description = oldMapPlugInType.Description;
			newMapPlugInType.ExtensionData = oldMapPlugInType.ExtensionData;
			newMapPlugInType.ID = oldMapPlugInType.ID;
			newMapPlugInType.Name = oldMapPlugInType.Name;
			if (newMapPlugInType.GetType() == stopType)
				return newMapPlugInType;
			else
				return base.ConvertToNewMapPluginType(newMapPlugInType, stopType);
		}
		else
			return null;
	}

	/// <summary>
	/// This overload takes a single MapPlugInItems container rather than an array. It copies
	/// ExtensionData and Timestamp and rebuilds Items through the object[] overload below.
	/// </summary>
	public override object ConvertToNewMapPluginItems(object oldMapPluginItems, Type stopType)
	{
		if (oldMapPluginItems != null)
		{
			MapCommandCredentials.MapPlugInItems newMapPlugInItems = new MapCommandCredentials.MapPlugInItems();
			VideoOS.EventServer.Communication.Map.Client.MapPlugInItems oldMapPlugInItems = (VideoOS.EventServer.Communication.Map.Client.MapPlugInItems)oldMapPluginItems;

			newMapPlugInItems.ExtensionData = oldMapPlugInItems.ExtensionData;
			// The two ConvertToNewMapPluginItems overloads differ only in taking object or
			// object[]. With an array argument, C# overload resolution picks the object[] one, and
			// the cast of the result to MapPlugInItem[] relies on that choice.
			newMapPlugInItems.Items = (MapCommandCredentials.MapPlugInItem[])ConvertToNewMapPluginItems(oldMapPlugInItems.Items, typeof(MapCommandCredentials.MapPlugInItem[]));
			newMapPlugInItems.Timestamp = oldMapPlugInItems.Timestamp;
			if (newMapPlugInItems.GetType() == stopType)
				return newMapPlugInItems;
			else
				return base.ConvertToNewMapPluginItems(newMapPlugInItems, stopType);
		}
		else
			return null;
	}

	/// <summary>
	/// Casts the whole array, so the input must be a Map.Client.MapPlugInItem[] at run time. Each
	/// item is then converted at its own index, and null entries stay null.
	/// </summary>
	public override object[] ConvertToNewMapPluginItems(object[] oldMapPluginItems, Type stopType)
	{
		if (oldMapPluginItems != null)
		{
			MapCommandCredentials.MapPlugInItem[] newMapPlugInItems = new MapCommandCredentials.MapPlugInItem[oldMapPluginItems.Length];
			VideoOS.EventServer.Communication.Map.Client.MapPlugInItem[] oldMapPlugInItems = (VideoOS.EventServer.Communication.Map.Client.MapPlugInItem[])oldMapPluginItems;
			for (int newMapPlugInItemsNo = 0; newMapPlugInItemsNo < newMapPlugInItems.Length; newMapPlugInItemsNo++)
				newMapPlugInItems[newMapPlugInItemsNo] = (MapCommandCredentials.MapPlugInItem)ConvertToNewMapPluginItem(oldMapPlugInItems[newMapPlugInItemsNo], typeof(MapCommandCredentials.MapPlugInItem));
			if (newMapPlugInItems.GetType() == stopType)
				return newMapPlugInItems;
			else
				return base.ConvertToNewMapPluginItems(newMapPlugInItems, stopType);
		}
		else
			return null;
	}

	/// <summary>
	/// ContextMenu is converted first, through the array converter, which descends into sub-menus.
	/// ExtensionData, Icon, ID, ItemType, Name and ParentID are copied unchanged.
	/// </summary>
	public override object ConvertToNewMapPluginItem(object oldMapPluginItem, Type stopType)
	{
		if (oldMapPluginItem != null)
		{
			MapCommandCredentials.MapPlugInItem newMapPlugInItem = new MapCommandCredentials.MapPlugInItem();
			VideoOS.EventServer.Communication.Map.Client.MapPlugInItem oldMapPlugInItem = (VideoOS.EventServer.Communication.Map.Client.MapPlugInItem)oldMapPluginItem;

			newMapPlugInItem.ContextMenu = (MapCommandCredentials.MapPlugInContextMenuItem[])ConvertToNewMapPluginContextMenuItems(oldMapPlugInItem.ContextMenu, typeof(MapCommandCredentials.MapPlugInContextMenuItem[]));
			newMapPlugInItem.ExtensionData = oldMapPlugInItem.ExtensionData;
			newMapPlugInItem.Icon = oldMapPlugInItem.Icon;
			newMapPlugInItem.ID = oldMapPlugInItem.ID;
			newMapPlugInItem.ItemType = oldMapPlugInItem.ItemType;
			newMapPlugInItem.Name = oldMapPlugInItem.Name;
			newMapPlugInItem.ParentID = oldMapPlugInItem.ParentID;
			if (newMapPlugInItem.GetType() == stopType)
				return newMapPlugInItem;
			else
				return base.ConvertToNewMapPluginItem(newMapPlugInItem, stopType);
		}
		else
			return null;
	}

	/// <summary>
	/// Casts the whole array to Map.Client.MapPlugInContextMenuItem[] before converting each entry.
	/// This method and ConvertToNewMapPluginContextMenuItem call each other to copy nested menus.
	/// </summary>
	public override object[] ConvertToNewMapPluginContextMenuItems(object[] oldMapPluginContextMenuItems, Type stopType)
	{
		if (oldMapPluginContextMenuItems != null)
		{
			MapCommandCredentials.MapPlugInContextMenuItem[] newMapPlugInContextMenuItems = new MapCommandCredentials.MapPlugInContextMenuItem[oldMapPluginContextMenuItems.Length];
			VideoOS.EventServer.Communication.Map.Client.MapPlugInContextMenuItem[] oldMapPlugInContextMenuItems = (VideoOS.EventServer.Communication.Map.Client.MapPlugInContextMenuItem[])oldMapPluginContextMenuItems;
			for (int newMapPlugInContextMenuItemsNo = 0; newMapPlugInContextMenuItemsNo < newMapPlugInContextMenuItems.Length; newMapPlugInContextMenuItemsNo++)
				newMapPlugInContextMenuItems[newMapPlugInContextMenuItemsNo] = (MapCommandCredentials.MapPlugInContextMenuItem)ConvertToNewMapPluginContextMenuItem(oldMapPlugInContextMenuItems[newMapPlugInContextMenuItemsNo], typeof(MapCommandCredentials.MapPlugInContextMenuItem));
			if (newMapPlugInContextMenuItems.GetType() == stopType)
				return newMapPlugInContextMenuItems;
			else
				return base.ConvertToNewMapPluginContextMenuItems(newMapPlugInContextMenuItems, stopType);
		}
		else
			return null;
	}

	/// <summary>
	/// SubMenuItems goes back through ConvertToNewMapPluginContextMenuItems, which calls this
	/// method for each entry, so a menu tree is copied to its full depth. The recursion ends where
	/// SubMenuItems is null or empty. Example: an outer array holding one item with two sub-items
	/// makes one call for the outer array, one for the item, one for its sub-array and two for the
	/// sub-items. Each sub-item then adds one more call for its own SubMenuItems, which returns at
	/// once when that is null.
	/// </summary>
	public override object ConvertToNewMapPluginContextMenuItem(object oldMapPluginContextMenuItem, Type stopType)
	{
		if (oldMapPluginContextMenuItem != null)
		{
			MapCommandCredentials.MapPlugInContextMenuItem newMapPlugInContextMenuItem = new MapCommandCredentials.MapPlugInContextMenuItem();
			VideoOS.EventServer.Communication.Map.Client.MapPlugInContextMenuItem oldMapPlugInContextMenuItem = (VideoOS.EventServer.Communication.Map.Client.MapPlugInContextMenuItem)oldMapPluginContextMenuItem;

			newMapPlugInContextMenuItem.Checked = oldMapPlugInContextMenuItem.Checked;
			newMapPlugInContextMenuItem.ContextMenuID = oldMapPlugInContextMenuItem.ContextMenuID;
			newMapPlugInContextMenuItem.Enabled = oldMapPlugInContextMenuItem.Enabled;
			newMapPlugInContextMenuItem.ExtensionData = oldMapPlugInContextMenuItem.ExtensionData;
			newMapPlugInContextMenuItem.Icon = oldMapPlugInContextMenuItem.Icon;
			newMapPlugInContextMenuItem.IsCheckable = oldMapPlugInContextMenuItem.IsCheckable;
			newMapPlugInContextMenuItem.SubMenuItems = (MapCommandCredentials.MapPlugInContextMenuItem[])ConvertToNewMapPluginContextMenuItems(oldMapPlugInContextMenuItem.SubMenuItems, typeof(MapCommandCredentials.MapPlugInContextMenuItem[]));
			newMapPlugInContextMenuItem.Text = oldMapPlugInContextMenuItem.Text;
			if (newMapPlugInContextMenuItem.GetType() == stopType)
				return newMapPlugInContextMenuItem;
			else
				return base.ConvertToNewMapPluginContextMenuItem(newMapPlugInContextMenuItem, stopType);
		}
		else
			return null;
	}


	// Status services
	public override object[] ConvertToNewMapObjectStates(object[] oldMapObjectStates, Type stopType)
	{
		// This is the status-side array conversion. It uses the same whole-array cast as the
		// plug-in converters, so the input must be a Status.Client.MapObjectState[] at run time.
		if (oldMapObjectStates != null)
		{
			StatusCommandCredentials.MapObjectState[] newMapObjectStates = new StatusCommandCredentials.MapObjectState[oldMapObjectStates.Length];
			VideoOS.EventServer.Communication.Status.Client.MapObjectState[] oldMapObjectStates1 = (VideoOS.EventServer.Communication.Status.Client.MapObjectState[])oldMapObjectStates;
			for (int newMapObjectStatesNo = 0; newMapObjectStatesNo < newMapObjectStates.Length; newMapObjectStatesNo++)
				newMapObjectStates[newMapObjectStatesNo] = (StatusCommandCredentials.MapObjectState)ConvertToNewMapObjectState(oldMapObjectStates1[newMapObjectStatesNo], typeof(StatusCommandCredentials.MapObjectState));
			if (newMapObjectStates.GetType() == stopType)
				return newMapObjectStates;
			else
				return base.ConvertToNewMapObjectStates(newMapObjectStates, stopType);
		}
		else
			return null;
	}

	/// <summary>
	/// Copies ExtensionData, ID, ServerID, State and Type. Alarms is not read from the input; it is
	/// set to null below in every case.
	/// </summary>
	public override object ConvertToNewMapObjectState(object oldMapObjectState, Type stopType)
	{
		if (oldMapObjectState != null)
		{
			StatusCommandCredentials.MapObjectState newMapObjectState = new StatusCommandCredentials.MapObjectState();
			VideoOS.EventServer.Communication.Status.Client.MapObjectState oldMapObjectStates1 = (VideoOS.EventServer.Communication.Status.Client.MapObjectState)oldMapObjectState;
			newMapObjectState.ExtensionData = oldMapObjectStates1.ExtensionData;
			newMapObjectState.ID = oldMapObjectStates1.ID;
			newMapObjectState.ServerID = oldMapObjectStates1.ServerID;
			newMapObjectState.State = oldMapObjectStates1.State;
			newMapObjectState.Type = oldMapObjectStates1.Type;
			// New Alarms not in Old
			newMapObjectState.Alarms = null;
			if (newMapObjectState.GetType() == stopType)
				return newMapObjectState;
			else
				return base.ConvertToNewMapObjectState(newMapObjectState, stopType);
		}
		else
			return null;
	}

	/// <summary>
	/// Converts each node at its own index, keeping null entries as null. The result's type is
	/// compared with stopType as an array type, as in the other array converters.
	/// </summary>
	public override object[] ConvertToNewMapObjectTreeNodes(object[] oldMapObjectTreeNodes, Type stopType)
	{
		if (oldMapObjectTreeNodes != null)
		{
			StatusCommandCredentials.MapObjectStateTreeNode[] newMapObjectTreeNodes = new StatusCommandCredentials.MapObjectStateTreeNode[oldMapObjectTreeNodes.Length];
			VideoOS.EventServer.Communication.Status.Client.MapObjectStateTreeNode[] oldMapObjectTreeNodes1 = (VideoOS.EventServer.Communication.Status.Client.MapObjectStateTreeNode[])oldMapObjectTreeNodes;
			for (int newMapObjectTreeNodesNo = 0; newMapObjectTreeNodesNo < newMapObjectTreeNodes.Length; newMapObjectTreeNodesNo++)
				newMapObjectTreeNodes[newMapObjectTreeNodesNo] = (StatusCommandCredentials.MapObjectStateTreeNode)ConvertToNewMapObjectTreeNode(oldMapObjectTreeNodes1[newMapObjectTreeNodesNo], typeof(StatusCommandCredentials.MapObjectStateTreeNode));
			if (newMapObjectTreeNodes.GetType() == stopType)
				return newMapObjectTreeNodes;
			else
				return base.ConvertToNewMapObjectTreeNodes(newMapObjectTreeNodes, stopType);
		}
		else
			return null;
	}

	/// <summary>
	/// ObjectState goes through ConvertToNewMapObjectState, so the state in every converted node
	/// also ends up with Alarms set to null. A node without an ObjectState keeps it null, and
	/// OwnerID is copied as it is.
	/// </summary>
	public override object ConvertToNewMapObjectTreeNode(object oldMapObjectTreeNode, Type stopType)
	{
		if (oldMapObjectTreeNode != null)
		{
			StatusCommandCredentials.MapObjectStateTreeNode newMapObjectTreeNode = new StatusCommandCredentials.MapObjectStateTreeNode();
			VideoOS.EventServer.Communication.Status.Client.MapObjectStateTreeNode oldMapObjectTreeNode1 = (VideoOS.EventServer.Communication.Status.Client.MapObjectStateTreeNode)oldMapObjectTreeNode;
			newMapObjectTreeNode.ExtensionData = oldMapObjectTreeNode1.ExtensionData;
			newMapObjectTreeNode.ObjectState = (StatusCommandCredentials.MapObjectState)ConvertToNewMapObjectState(oldMapObjectTreeNode1.ObjectState, typeof(StatusCommandCredentials.MapObjectState));
			newMapObjectTreeNode.OwnerID = oldMapObjectTreeNode1.OwnerID;
			if (newMapObjectTreeNode.GetType() == stopType)
				return newMapObjectTreeNode;
			else
				return base.ConvertToNewMapObjectTreeNode(newMapObjectTreeNode, stopType);
		}
		else
			return null;
	}

	/// <summary>
	/// Copies ExtensionData, Timestamp and Visualization. Visualization is assigned directly, not
	/// converted.
	/// </summary>
	public override object ConvertToNewVisualizationState(object oldViusaulizationState, Type stopType)
	{
		if (oldViusaulizationState != null)
		{
			StatusCommandCredentials.VisualizationState newVisualizationState = new StatusCommandCredentials.VisualizationState();
			VideoOS.EventServer.Communication.Status.Client.VisualizationState oldVisualizationstate = (VideoOS.EventServer.Communication.Status.Client.VisualizationState)oldViusaulizationState;
			newVisualizationState.ExtensionData = oldVisualizationstate.ExtensionData;
			newVisualizationState.Timestamp = oldVisualizationstate.Timestamp;
			newVisualizationState.Visualization = oldVisualizationstate.Visualization;
			if (newVisualizationState.GetType() == stopType)
				return newVisualizationState;
			else
				return base.ConvertToNewVisualizationState(newVisualizationState, stopType);
		}
		else
			return null;
	}

	/// <summary>
	/// Returns null for every input and ignores stopType. No copy is made and the base method is
	/// never reached from this override.
	/// </summary>
	public override object ConvertToNewAlarmObjectState(object oldAlarmObjectState, Type stopType)
	{
		return null;
	}
}
}
