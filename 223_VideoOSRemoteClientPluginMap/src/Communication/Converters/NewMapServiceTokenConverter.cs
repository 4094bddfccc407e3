/*
 * Turns map and status objects into new instances of the aliased target types by copying each
 * member across. Nested parts such as bounds, positions, ids, plug-in type lists, plug-in items,
 * context menus and alarm, disable and suppression states are rebuilt recursively. Each public
 * override of NewConverterBase forwards to a private helper, and helpers call each other directly
 * for nested members. Every helper returns null for null input, and also returns null unless the
 * built object's runtime type equals the stopType argument exactly. Callers must therefore pass
 * the concrete target type, such as typeof(MapCommandToken.VisualElement[]) for an array. No state
 * is kept between calls.
 */
using System;
using MapCommandCredentials = VideoOS.EventServer.Communication.Map.Client;
using MapCommandToken = VideoOS.EventServer.Communication.Map.Client;
using NewStatusCommandToken = VideoOS.EventServer.Communication.Status.Client;
using OldStatusCommandCredentials = VideoOS.EventServer.Communication.Status.Client;

namespace VideoOS.RemoteClient.Plugin.Map.Communication.Converters
{
    /// <summary>
    /// Nested conversions call the private helpers rather than the public overrides, so a subclass
    /// that overrides one public method changes only top-level calls, not conversions reached
    /// through a parent object.
    /// </summary>
    public class NewMapServiceTokenConverter : NewConverterBase
    {
        /// <summary>
        /// Returns whatever the private helper returns, including null for null input or for a
        /// stopType other than VisualElement.
        /// </summary>
        public override object ConvertToNewVisualElement(object oldVisualElement, Type stopType)
        {
            return LocalConvertToNewVisualElement(oldVisualElement, stopType);
        }

        /// <summary>
        /// Converts Bounds, its two corner positions, ID, RelationID and VisualOwnerID through the
        /// position and id helpers, and assigns the other members directly. A non-null input that
        /// is not a VisualElement throws InvalidCastException at the cast below, before any member
        /// is read.
        /// </summary>
        private object LocalConvertToNewVisualElement(object oldVisualElement, Type stopType)
        {
            if (oldVisualElement != null)
            {
                MapCommandToken.VisualElement newObject = new MapCommandToken.VisualElement();
                MapCommandCredentials.VisualElement currentObject = (MapCommandCredentials.VisualElement)oldVisualElement;

                // When the source has no Bounds, the target's Bounds is left as the constructor
                // set it rather than being assigned null.
                if (currentObject.Bounds != null)
                {
                    newObject.Bounds = new MapCommandToken.Bounds();
                    newObject.Bounds.ExtensionData = currentObject.Bounds.ExtensionData;
                    newObject.Bounds.IsRealGPS = currentObject.Bounds.IsRealGPS;
                    // The nested call is given the exact Position type so it returns the built
                    // value. A null corner comes back as null and is stored as null.
                    newObject.Bounds.LowerRightPosition = (MapCommandToken.Position)LocalConvertToNewPosition(currentObject.Bounds.LowerRightPosition, typeof(MapCommandToken.Position));
                    newObject.Bounds.UpperLeftOrCenterPosition = (MapCommandToken.Position)LocalConvertToNewPosition(currentObject.Bounds.UpperLeftOrCenterPosition, typeof(MapCommandToken.Position));

                }
                newObject.DisplayXML = currentObject.DisplayXML;
                newObject.ExtensionData = currentObject.ExtensionData;
                // The id helper returns null for a null source id, so a missing ID, RelationID or
                // VisualOwnerID stays null on the target.
                newObject.ID = (MapCommandToken.TypeID)LocalConvertToNewTypeId(currentObject.ID, typeof(MapCommandToken.TypeID));
                newObject.Name = currentObject.Name;
                newObject.RelationID = (MapCommandToken.TypeID)LocalConvertToNewTypeId(currentObject.RelationID, typeof(MapCommandToken.TypeID));
                newObject.Timestamp = currentObject.Timestamp;
                newObject.VisualOwnerID = (MapCommandToken.TypeID)LocalConvertToNewTypeId(currentObject.VisualOwnerID, typeof(MapCommandToken.TypeID));


                // Exact type comparison, not assignability. For example, stopType
                // typeof(MapCommandToken.VisualElement) returns the new object, while
                // typeof(object) discards the finished copy and returns null.
                if (newObject.GetType() == stopType)
                    return newObject;
            }
            return null;
        }

        public override object[] ConvertToNewVisualElements(object[] oldVisualElements, Type stopType)
        {
            return LocalConvertToNewVisualElements(oldVisualElements, stopType);
        }

        /// <summary>
        /// The result array has the same length as the input. Each element is converted with the
        /// element type as stopType, so non-null entries are rebuilt and null entries stay null. An
        /// empty input gives an empty array. The input array itself is not cast, so a plain
        /// object[] holding VisualElements is accepted.
        /// </summary>
        private object[] LocalConvertToNewVisualElements(object[] oldVisualElements, Type stopType)
        {
            if (oldVisualElements != null)
            {
                MapCommandToken.VisualElement[] newObjects = new MapCommandToken.VisualElement[oldVisualElements.Length];

                for (int i = 0; i < newObjects.Length; i ++)
                {
                    newObjects[i] = (MapCommandToken.VisualElement)LocalConvertToNewVisualElement(oldVisualElements[i], typeof(MapCommandToken.VisualElement));
                }
                // Only typeof(MapCommandToken.VisualElement[]) passes. Any other type, including
                // typeof(object[]), returns null even though every element was already converted.
                if (newObjects.GetType() == stopType)
                    return newObjects;
            }
            return null;
        }

        public override object ConvertToNewTypeId(object oldTypeId, Type stopType)
        {
            return LocalConvertToNewTypeId(oldTypeId, stopType);
        }

        /// <summary>
        /// TypeID is a leaf: it has no nested objects. It serves VisualElement, TypeForTree and the
        /// id array helper. Its four members are assigned as they are, without validation.
        /// </summary>
        private object LocalConvertToNewTypeId(object oldTypeId, Type stopType)
        {
            if (oldTypeId != null)
            {
                MapCommandToken.TypeID newObject = new MapCommandToken.TypeID();
                MapCommandCredentials.TypeID currentObject = (MapCommandCredentials.TypeID)oldTypeId;

                newObject.ExtensionData = currentObject.ExtensionData;
                newObject.ID = currentObject.ID;
                newObject.ServerID = currentObject.ServerID;
                newObject.Type = currentObject.Type;

                if (newObject.GetType() == stopType)
                    return newObject;
            }
            return null;
        }

        public override object[] ConvertToNewTypeIds(object[] oldTypeIds, Type stopType)
        {
            return LocalConvertToNewTypeIds(oldTypeIds, stopType);
        }

        /// <summary>
        /// Follows the element-by-element pattern of the visual element array helper: the length is
        /// kept, nulls pass through, and the input array is not cast as a whole. The result is
        /// returned only for stopType typeof(MapCommandToken.TypeID[]).
        /// </summary>
        private object[] LocalConvertToNewTypeIds(object[] oldTypeIds, Type stopType)
        {
            if (oldTypeIds != null)
            {
                MapCommandToken.TypeID[] newObjects = new MapCommandToken.TypeID[oldTypeIds.Length];

                for (int i = 0; i < newObjects.Length; i ++)
                {
                    newObjects[i] = (MapCommandToken.TypeID)LocalConvertToNewTypeId(oldTypeIds[i], typeof(MapCommandToken.TypeID));
                }
                if (newObjects.GetType() == stopType)
                    return newObjects;
            }
            return null;
        }

        public override object ConvertToNewPosition(object oldPosition, Type stopType)
        {
            return LocalConvertToNewPosition(oldPosition, stopType);
        }

        /// <summary>
        /// Position is a leaf. Altitude, angle, latitude and longitude are assigned without any
        /// range check, so out-of-range coordinates reach the target unchanged.
        /// </summary>
        private object LocalConvertToNewPosition(object oldPosition, Type stopType)
        {
            if (oldPosition != null)
            {
                MapCommandToken.Position newObject = new MapCommandToken.Position();
                MapCommandCredentials.Position currentObject = (MapCommandCredentials.Position)oldPosition;

                newObject.Altitude = currentObject.Altitude;
                newObject.Angle = currentObject.Angle;
                newObject.ExtensionData = currentObject.ExtensionData;
                newObject.Latitude = currentObject.Latitude;
                newObject.Longitude = currentObject.Longitude;


                if (newObject.GetType() == stopType)
                    return newObject;
            }
            return null;
        }

        public override object ConvertToNewTypeForTree(object oldTypeForTree, Type stopType)
        {
            return LocalConvertToNewTypeForTree(oldTypeForTree, stopType);
        }

        /// <summary>
        /// IsCyclic is copied only as a flag. Nothing here walks a tree, so no cycle can arise. ID
        /// and VisualOwnerID are rebuilt through the id helper and stay null when absent.
        /// </summary>
        private object LocalConvertToNewTypeForTree(object oldTypeForTree, Type stopType)
        {
            if (oldTypeForTree != null)
            {
                MapCommandToken.TypeForTree newObject = new MapCommandToken.TypeForTree();
                MapCommandCredentials.TypeForTree currentObject = (MapCommandCredentials.TypeForTree)oldTypeForTree;

                newObject.ExtensionData = currentObject.ExtensionData;
                newObject.ID = (MapCommandToken.TypeID)LocalConvertToNewTypeId(currentObject.ID, typeof(MapCommandToken.TypeID));
                newObject.IsCyclic = currentObject.IsCyclic;
                newObject.Name = currentObject.Name;
                newObject.VisualOwnerID = (MapCommandToken.TypeID)LocalConvertToNewTypeId(currentObject.VisualOwnerID, typeof(MapCommandToken.TypeID));


                if (newObject.GetType() == stopType)
                    return newObject;
            }
            return null;
        }

        public override object[] ConvertToNewTypeForTrees(object[] oldTypeForTrees, Type stopType)
        {
            return LocalConvertToNewTypeForTrees(oldTypeForTrees, stopType);
        }

        /// <summary>
        /// Keeps the input length and leaves null entries null. It returns the array only for
        /// stopType typeof(MapCommandToken.TypeForTree[]).
        /// </summary>
        private object[] LocalConvertToNewTypeForTrees(object[] oldTypeForTrees, Type stopType)
        {
            if (oldTypeForTrees != null)
            {
                MapCommandToken.TypeForTree[] newObjects = new MapCommandToken.TypeForTree[oldTypeForTrees.Length];

                for (int i = 0; i < newObjects.Length; i ++)
                {
                    newObjects[i] = (MapCommandToken.TypeForTree)LocalConvertToNewTypeForTree(oldTypeForTrees[i], typeof(MapCommandToken.TypeForTree));
                }
                if (newObjects.GetType() == stopType)
                    return newObjects;
            }
            return null;
        }

        public override object ConvertToNewTypeChanged(object oldTypeChanged, Type stopType)
        {
            return LocalConvertToNewTypeChanged(oldTypeChanged, stopType);
        }

        /// <summary>
        /// TypeChanged has no nested objects. Changed, ExtensionData and Timestamp are assigned
        /// directly.
        /// </summary>
        private object LocalConvertToNewTypeChanged(object oldTypeChanged, Type stopType)
        {
            if (oldTypeChanged != null)
            {
                MapCommandToken.TypeChanged newObject = new MapCommandToken.TypeChanged();
                MapCommandCredentials.TypeChanged currentObject = (MapCommandCredentials.TypeChanged)oldTypeChanged;

                newObject.Changed = currentObject.Changed;
                newObject.ExtensionData = currentObject.ExtensionData;
                newObject.Timestamp = currentObject.Timestamp;


                if (newObject.GetType() == stopType)
                    return newObject;
            }
            return null;
        }

        public override object ConvertToNewVisualElementChange(object oldVisualElementChange, Type stopType)
        {
            return LocalConvertToNewVisualElementChange(oldVisualElementChange, stopType);
        }

        /// <summary>
        /// The Deleted flag is copied alongside the element. The element goes through the full
        /// VisualElement helper, so a change that carries an element gets a rebuilt one, and a
        /// change without an element keeps null.
        /// </summary>
        private object LocalConvertToNewVisualElementChange(object oldVisualElementChange, Type stopType)
        {
            if (oldVisualElementChange != null)
            {
                MapCommandToken.VisualElementChange newObject = new MapCommandToken.VisualElementChange();
                MapCommandCredentials.VisualElementChange currentObject = (MapCommandCredentials.VisualElementChange)oldVisualElementChange;

                newObject.Deleted = currentObject.Deleted;
                newObject.ExtensionData = currentObject.ExtensionData;
                newObject.VisualElement = (MapCommandToken.VisualElement)LocalConvertToNewVisualElement(currentObject.VisualElement, typeof(MapCommandToken.VisualElement));


                if (newObject.GetType() == stopType)
                    return newObject;
            }
            return null;
        }

        public override object[] ConvertToNewVisualElementChanges(object[] oldVisualElementChanges, Type stopType)
        {
            return LocalConvertToNewVisualElementChanges(oldVisualElementChanges, stopType);
        }

        /// <summary>
        /// Converts each change independently in input order. A null entry yields a null slot at
        /// the same index.
        /// </summary>
        private object[] LocalConvertToNewVisualElementChanges(object[] oldVisualElementChanges, Type stopType)
        {
            if (oldVisualElementChanges != null)
            {
                MapCommandToken.VisualElementChange[] newObjects = new MapCommandToken.VisualElementChange[oldVisualElementChanges.Length];

                for (int i = 0; i < newObjects.Length; i ++)
                {
                    newObjects[i] = (MapCommandToken.VisualElementChange)LocalConvertToNewVisualElementChange(oldVisualElementChanges[i], typeof(MapCommandToken.VisualElementChange));
                }
                if (newObjects.GetType() == stopType)
                    return newObjects;
            }
            return null;
        }


        public override object[] ConvertToNewMapPlugins(object[] oldMapPlugins, Type stopType)
        {
            return LocalConvertToNewMapPlugins(oldMapPlugins, stopType);
        }

        /// <summary>
        /// Unlike the visual element, id and tree array helpers, this one casts the whole input to
        /// MapPlugIn[] first. A plain object[] therefore throws InvalidCastException even when
        /// every element is a MapPlugIn, while an array whose runtime type is MapPlugIn[] passes.
        /// The remaining plug-in, menu and status array helpers follow the same rule.
        /// </summary>
        private object[] LocalConvertToNewMapPlugins(object[] oldMapPlugins, Type stopType)
        {
            if (oldMapPlugins != null)
            {
                MapCommandToken.MapPlugIn[] newObjects = new MapCommandToken.MapPlugIn[oldMapPlugins.Length];
                MapCommandCredentials.MapPlugIn[] currentObjects = (MapCommandCredentials.MapPlugIn[]) oldMapPlugins;

                for (int i = 0; i < newObjects.Length; i ++)
                {
                    // Passing the exact element type makes each non-null plug-in come back
                    // rebuilt, while a null entry stays null.
                    newObjects[i] = (MapCommandToken.MapPlugIn)LocalConvertToNewMapPlugin(currentObjects[i], typeof(MapCommandToken.MapPlugIn));
                }
                if (newObjects.GetType() == stopType)
                    return newObjects;
            }
            return null;
        }

        public override object ConvertToNewMapPlugin(object oldMapPlugin, Type stopType)
        {
            return LocalConvertToNewMapPlugin(oldMapPlugin, stopType);
        }

        /// <summary>
        /// MapPlugInTypes is rebuilt through the plug-in type array helper with the exact array
        /// type, so a null list stays null. Icon, ID, Kind and Name are assigned as they are.
        /// </summary>
        private object LocalConvertToNewMapPlugin(object oldMapPlugin, Type stopType)
        {
            if (oldMapPlugin != null)
            {
                MapCommandToken.MapPlugIn newObject = new MapCommandToken.MapPlugIn();
                MapCommandCredentials.MapPlugIn currentObject = (MapCommandCredentials.MapPlugIn)oldMapPlugin;

                newObject.ExtensionData = currentObject.ExtensionData;
                newObject.Icon = currentObject.Icon;
                newObject.ID = currentObject.ID;
                newObject.Kind = currentObject.Kind;
                newObject.MapPlugInTypes = (MapCommandToken.MapPlugInType[])LocalConvertToNewMapPluginTypes(currentObject.MapPlugInTypes, typeof(MapCommandToken.MapPlugInType[]));
                newObject.Name = currentObject.Name;


                if (newObject.GetType() == stopType)
                    return newObject;
            }
            return null;
        }

        public override object[] ConvertToNewMapPluginTypes(object[] oldMapPluginTypes, Type stopType)
        {
            return LocalConvertToNewMapPluginTypes(oldMapPluginTypes, stopType);
        }

        /// <summary>
        /// Casts the input to MapPlugInType[] before looping, so it requires an array of that
        /// runtime type. A null entry produces a null slot.
        /// </summary>
        private object[] LocalConvertToNewMapPluginTypes(object[] oldMapPluginTypes, Type stopType)
        {
            if (oldMapPluginTypes != null)
            {
                MapCommandToken.MapPlugInType[] newObjects = new MapCommandToken.MapPlugInType[oldMapPluginTypes.Length];
                MapCommandCredentials.MapPlugInType[] currentObjects = (MapCommandCredentials.MapPlugInType[]) oldMapPluginTypes;

                for (int i = 0; i < newObjects.Length; i ++)
                {
                    newObjects[i] = (MapCommandToken.MapPlugInType)LocalConvertToNewMapPluginType(currentObjects[i], typeof(MapCommandToken.MapPlugInType));
                }
                if (newObjects.GetType() == stopType)
                    return newObjects;
            }
            return null;
        }

        public override object ConvertToNewMapPluginType(object oldMapPluginType, Type stopType)
        {
            return LocalConvertToNewMapPluginType(oldMapPluginType, stopType);
        }

        /// <summary>
        /// MapPlugInType is a leaf. DefaultIcon, Description, ID and Name are assigned directly.
        /// </summary>
        private object LocalConvertToNewMapPluginType(object oldMapPluginType, Type stopType)
        {
            if (oldMapPluginType != null)
            {
                MapCommandToken.MapPlugInType newObject = new MapCommandToken.MapPlugInType();
                MapCommandCredentials.MapPlugInType currentObject = (MapCommandCredentials.MapPlugInType)oldMapPluginType;

                newObject.DefaultIcon = currentObject.DefaultIcon;
                newObject.Description = currentObject.Description;
                newObject.ExtensionData = currentObject.ExtensionData;
                newObject.ID = currentObject.ID;
                newObject.Name = currentObject.Name;


                if (newObject.GetType() == stopType)
                    return newObject;
            }
            return null;
        }

        /// <summary>
        /// This is the single-object overload. It takes the MapPlugInItems wrapper, not the item
        /// array handled by the object[] overload further down.
        /// </summary>
        public override object ConvertToNewMapPluginItems(object oldMapPluginItems, Type stopType)
        {
            return LocalConvertToNewMapPluginItems(oldMapPluginItems, stopType);
        }

        /// <summary>
        /// Rebuilds the wrapper, keeps its Timestamp, and converts its Items list.
        /// </summary>
        private object LocalConvertToNewMapPluginItems(object oldMapPluginItems, Type stopType)
        {
            if (oldMapPluginItems != null)
            {
                MapCommandToken.MapPlugInItems newObject = new MapCommandToken.MapPlugInItems();
                MapCommandCredentials.MapPlugInItems currentObject = (MapCommandCredentials.MapPlugInItems)oldMapPluginItems;

                newObject.ExtensionData = currentObject.ExtensionData;
                // Overload resolution follows the compile-time type of Items. An array argument
                // binds to the object[] overload, which converts each item. The result is kept
                // only because the exact MapPlugInItem[] type is passed.
                newObject.Items = (MapCommandToken.MapPlugInItem[])LocalConvertToNewMapPluginItems(currentObject.Items, typeof(MapCommandToken.MapPlugInItem[]));
                newObject.Timestamp = currentObject.Timestamp;


                if (newObject.GetType() == stopType)
                    return newObject;
            }
            return null;
        }

        public override object[] ConvertToNewMapPluginItems(object[] oldMapPluginItems, Type stopType)
        {
            return LocalConvertToNewMapPluginItems(oldMapPluginItems, stopType);
        }

        /// <summary>
        /// Requires an input whose runtime type is MapPlugInItem[]. Each item keeps its index, and
        /// null items stay null.
        /// </summary>
        private object[] LocalConvertToNewMapPluginItems(object[] oldMapPluginItems, Type stopType)
        {
            if (oldMapPluginItems != null)
            {
                MapCommandToken.MapPlugInItem[] newObjects = new MapCommandToken.MapPlugInItem[oldMapPluginItems.Length];
                MapCommandCredentials.MapPlugInItem[] currentObjects = (MapCommandCredentials.MapPlugInItem[]) oldMapPluginItems;

                for (int i = 0; i < newObjects.Length; i ++)
                {
                    newObjects[i] = (MapCommandToken.MapPlugInItem)LocalConvertToNewMapPluginItem(currentObjects[i], typeof(MapCommandToken.MapPlugInItem));
                }
                if (newObjects.GetType() == stopType)
                    return newObjects;
            }
            return null;
        }

        public override object ConvertToNewMapPluginItem(object oldMapPluginItem, Type stopType)
        {
            return LocalConvertToNewMapPluginItem(oldMapPluginItem, stopType);
        }

        /// <summary>
        /// ParentID and Folder are copied as plain values. The helper does not rebuild any
        /// hierarchy, so item order and parent references arrive as the source had them.
        /// </summary>
        private object LocalConvertToNewMapPluginItem(object oldMapPluginItem, Type stopType)
        {
            if (oldMapPluginItem != null)
            {
                MapCommandToken.MapPlugInItem newObject = new MapCommandToken.MapPlugInItem();
                MapCommandCredentials.MapPlugInItem currentObject = (MapCommandCredentials.MapPlugInItem)oldMapPluginItem;

                // The context menu is converted first through the array helper. A null menu stays
                // null, and each entry is rebuilt with its submenus.
                newObject.ContextMenu =
                    (MapCommandToken.MapPlugInContextMenuItem[])
                        LocalConvertToNewMapPluginContextMenuItems(currentObject.ContextMenu,
                            typeof(MapCommandToken.MapPlugInContextMenuItem[]));

                newObject.ExtensionData = currentObject.ExtensionData;
                newObject.Folder = currentObject.Folder;
                newObject.Icon = currentObject.Icon;
                newObject.ID = currentObject.ID;
                newObject.ItemType = currentObject.ItemType;
                newObject.Name = currentObject.Name;
                newObject.ParentID = currentObject.ParentID;
                
                if (newObject.GetType() == stopType)
                    return newObject;
            }
            return null;
        }
               
        public override object[] ConvertToNewMapPluginContextMenuItems(object[] oldMapPluginContextMenuItems, Type stopType)
        {
            return LocalConvertToNewMapPluginContextMenuItems(oldMapPluginContextMenuItems, stopType);
        }

        /// <summary>
        /// Together with the single-item helper below, this recurses once per level of submenu
        /// nesting. The menu structure must be a tree: a menu item that contains itself would
        /// recurse until the stack overflows.
        /// </summary>
        private object[] LocalConvertToNewMapPluginContextMenuItems(object[] oldMapPluginContextMenuItems, Type stopType)
        {
            if (oldMapPluginContextMenuItems != null)
            {
                MapCommandToken.MapPlugInContextMenuItem[] newObjects = new MapCommandToken.MapPlugInContextMenuItem[oldMapPluginContextMenuItems.Length];
                MapCommandCredentials.MapPlugInContextMenuItem[] currentObjects = (MapCommandCredentials.MapPlugInContextMenuItem[]) oldMapPluginContextMenuItems;

                for (int i = 0; i < newObjects.Length; i ++)
                {
                    // Each entry is converted with the exact element type so it survives the
                    // stopType check.
                    newObjects[i] = (MapCommandToken.MapPlugInContextMenuItem)LocalConvertToNewMapPluginContextMenuItem(currentObjects[i], typeof(MapCommandToken.MapPlugInContextMenuItem));
                }
                if (newObjects.GetType() == stopType)
                    return newObjects;
            }
            return null;
        }

        public override object ConvertToNewMapPluginContextMenuItem(object oldMapPluginContextMenuItem, Type stopType)
        {
            return LocalConvertToNewMapPluginContextMenuItem(oldMapPluginContextMenuItem, stopType);
        }

        /// <summary>
        /// Checked, Enabled and IsCheckable are copied as independent flags. Nothing here enforces
        /// consistency between them, such as Checked only when IsCheckable is set.
        /// </summary>
        private object LocalConvertToNewMapPluginContextMenuItem(object oldMapPluginContextMenuItem, Type stopType)
        {
            if (oldMapPluginContextMenuItem != null)
            {
                MapCommandToken.MapPlugInContextMenuItem newObject = new MapCommandToken.MapPlugInContextMenuItem();
                MapCommandCredentials.MapPlugInContextMenuItem currentObject = (MapCommandCredentials.MapPlugInContextMenuItem)oldMapPluginContextMenuItem;

                newObject.Checked = currentObject.Checked;
                newObject.ContextMenuID = currentObject.ContextMenuID;
                newObject.Enabled = currentObject.Enabled;
                newObject.ExtensionData = currentObject.ExtensionData;
                newObject.Icon = currentObject.Icon;
                newObject.IsCheckable = currentObject.IsCheckable;
                // Recurses back into the array helper for nested menus. A leaf entry with null
                // SubMenuItems ends the recursion with null.
                newObject.SubMenuItems =
                    (MapCommandToken.MapPlugInContextMenuItem[])
                        LocalConvertToNewMapPluginContextMenuItems(currentObject.SubMenuItems,
                            typeof(MapCommandToken.MapPlugInContextMenuItem[]));

                newObject.Text = currentObject.Text;
                
                if (newObject.GetType() == stopType)
                    return newObject;
            }
            return null;
        }

        public override object[] ConvertToNewMapObjectStates(object[] oldMapObjectStates, Type stopType)
        {
            return LocalConvertToNewMapObjectStates(oldMapObjectStates, stopType);
        }

        /// <summary>
        /// This and the other status helpers are static because they touch no instance members. The
        /// input must be an array whose runtime type is MapObjectState[].
        /// </summary>
        private static object[] LocalConvertToNewMapObjectStates(object[] oldMapObjectStates, Type stopType)
        {
            if (oldMapObjectStates != null)
            {
                NewStatusCommandToken.MapObjectState[] newObjects = new NewStatusCommandToken.MapObjectState[oldMapObjectStates.Length];
                OldStatusCommandCredentials.MapObjectState[] currentObjects = (OldStatusCommandCredentials.MapObjectState[]) oldMapObjectStates;

                for (int i = 0; i < newObjects.Length; i ++)
                {
                    newObjects[i] = (NewStatusCommandToken.MapObjectState)LocalConvertToNewMapObjectState(currentObjects[i], typeof(NewStatusCommandToken.MapObjectState));
                }
                if (newObjects.GetType() == stopType)
                    return newObjects;
            }
            return null;
        }

        public override object ConvertToNewMapObjectState(object oldMapObjectState, Type stopType)
        {
            return LocalConvertToNewMapObjectState(oldMapObjectState, stopType);
        }

        /// <summary>
        /// Scalar members are copied first. Then Alarms, Disable and SuppressStatus are each
        /// rebuilt through their own helper, and a null sub-state stays null.
        /// </summary>
        private static object LocalConvertToNewMapObjectState(object oldMapObjectState, Type stopType)
        {
            if (oldMapObjectState != null)
            {
                NewStatusCommandToken.MapObjectState newObject = new NewStatusCommandToken.MapObjectState();
                OldStatusCommandCredentials.MapObjectState currentObject = (OldStatusCommandCredentials.MapObjectState)oldMapObjectState;

                newObject.ExtensionData = currentObject.ExtensionData;
                newObject.ID = currentObject.ID;
                newObject.ServerID = currentObject.ServerID;
                newObject.State = currentObject.State;
                newObject.Type = currentObject.Type;

                // The exact AlarmObjectState type is passed so the helper returns the built value
                // rather than null.
                newObject.Alarms = (NewStatusCommandToken.AlarmObjectState)LocalConvertToNewAlarmObjectState(currentObject.Alarms, typeof(NewStatusCommandToken.AlarmObjectState));
                newObject.Disable = (NewStatusCommandToken.DisableObjectState)LocalConvertToNewDisableObjectState(currentObject.Disable, typeof(NewStatusCommandToken.DisableObjectState));
                newObject.SuppressStatus = (NewStatusCommandToken.SuppressStatusObjectState)LocalConvertToNewSuppressStatusObjectState(currentObject.SuppressStatus, typeof(NewStatusCommandToken.SuppressStatusObjectState));

                if (newObject.GetType() == stopType)
                    return newObject;
            }
            return null;
        }

        public override object[] ConvertToNewMapObjectTreeNodes(object[] oldMapObjectTreeNodes, Type stopType)
        {
            return LocalConvertToNewMapObjectTreeNodes(oldMapObjectTreeNodes, stopType);
        }

        /// <summary>
        /// Requires an array whose runtime type is MapObjectStateTreeNode[]. The order and any null
        /// slots are kept.
        /// </summary>
        private static object[] LocalConvertToNewMapObjectTreeNodes(object[] oldMapObjectTreeNodes, Type stopType)
        {
            if (oldMapObjectTreeNodes != null)
            {
                NewStatusCommandToken.MapObjectStateTreeNode[] newObjects = new NewStatusCommandToken.MapObjectStateTreeNode[oldMapObjectTreeNodes.Length];
                OldStatusCommandCredentials.MapObjectStateTreeNode[] currentObjects = (OldStatusCommandCredentials.MapObjectStateTreeNode[]) oldMapObjectTreeNodes;

                for (int i = 0; i < newObjects.Length; i ++)
                {
                    newObjects[i] = (NewStatusCommandToken.MapObjectStateTreeNode)LocalConvertToNewMapObjectTreeNode(currentObjects[i], typeof(NewStatusCommandToken.MapObjectStateTreeNode));
                }
                if (newObjects.GetType() == stopType)
                    return newObjects;
            }
            return null;
        }

        public override object ConvertToNewMapObjectTreeNode(object oldMapObjectTreeNode, Type stopType)
        {
            return LocalConvertToNewMapObjectTreeNode(oldMapObjectTreeNode, stopType);
        }

        /// <summary>
        /// OwnerID is assigned as is. The node's ObjectState goes through the full MapObjectState
        /// conversion, including its alarm, disable and suppression parts.
        /// </summary>
        private static object LocalConvertToNewMapObjectTreeNode(object oldMapObjectTreeNode, Type stopType)
        {
            if (oldMapObjectTreeNode != null)
            {
                NewStatusCommandToken.MapObjectStateTreeNode newObject = new NewStatusCommandToken.MapObjectStateTreeNode();
                OldStatusCommandCredentials.MapObjectStateTreeNode currentObject = (OldStatusCommandCredentials.MapObjectStateTreeNode)oldMapObjectTreeNode;

                newObject.ExtensionData = currentObject.ExtensionData;
                newObject.ObjectState = (NewStatusCommandToken.MapObjectState)LocalConvertToNewMapObjectState(currentObject.ObjectState, typeof(NewStatusCommandToken.MapObjectState));
                newObject.OwnerID = currentObject.OwnerID;

                if (newObject.GetType() == stopType)
                    return newObject;
            }
            return null;
        }

        public override object ConvertToNewVisualizationState(object oldViusaulizationState, Type stopType)
        {
            return LocalConvertToNewVisualizationState(oldViusaulizationState, stopType);
        }

        /// <summary>
        /// VisualizationState has no nested objects. Visualization and Timestamp are assigned
        /// directly.
        /// </summary>
        private object LocalConvertToNewVisualizationState(object oldViusaulizationState, Type stopType)
        {
            if (oldViusaulizationState != null)
            {
                NewStatusCommandToken.VisualizationState newObject = new NewStatusCommandToken.VisualizationState();
                OldStatusCommandCredentials.VisualizationState currentObject = (OldStatusCommandCredentials.VisualizationState)oldViusaulizationState;

                newObject.ExtensionData = currentObject.ExtensionData;
                newObject.Timestamp = currentObject.Timestamp;
                newObject.Visualization = currentObject.Visualization;

                if (newObject.GetType() == stopType)
                    return newObject;
            }
            return null;
        }

        public override object ConvertToNewAlarmObjectState(object oldAlarmObjectState, Type stopType)
        {
            return LocalConvertToNewAlarmObjectState(oldAlarmObjectState, stopType);
        }

        /// <summary>
        /// InProgressAlarms and NewAlarms are assigned without conversion.
        /// </summary>
        private static object LocalConvertToNewAlarmObjectState(object oldAlarmObjectState, Type stopType)
        {
            if (oldAlarmObjectState != null)
            {
                NewStatusCommandToken.AlarmObjectState newObject = new NewStatusCommandToken.AlarmObjectState();
                OldStatusCommandCredentials.AlarmObjectState currentObject = (OldStatusCommandCredentials.AlarmObjectState)oldAlarmObjectState;

                newObject.ExtensionData = currentObject.ExtensionData;
                newObject.InProgressAlarms = currentObject.InProgressAlarms;
                newObject.NewAlarms = currentObject.NewAlarms;

                if (newObject.GetType() == stopType)
                    return newObject;
            }
            return null;
        }

        /// <summary>
        /// This has no public override. Within this class it is reached only through the
        /// MapObjectState conversion.
        /// </summary>
        private static object LocalConvertToNewDisableObjectState(object oldDisableObjectState, Type stopType)
        {
            if (oldDisableObjectState != null)
            {
                NewStatusCommandToken.DisableObjectState newObject = new NewStatusCommandToken.DisableObjectState();
                OldStatusCommandCredentials.DisableObjectState currentObject = (OldStatusCommandCredentials.DisableObjectState)oldDisableObjectState;

                newObject.ExtensionData = currentObject.ExtensionData;
                // Items is rebuilt with the exact DisableAlarmItem[] type, so a null list stays
                // null.
                newObject.Items = (NewStatusCommandToken.DisableAlarmItem[])LocalConvertToNewDisableAlarmItems(currentObject.Items, typeof(NewStatusCommandToken.DisableAlarmItem[]));

                if (newObject.GetType() == stopType)
                    return newObject;
            }
            return null;
        }

        /// <summary>
        /// Casts the input to DisableAlarmItem[] as a whole. Each item, together with its event
        /// type lists, is rebuilt at the same index.
        /// </summary>
        private static object[] LocalConvertToNewDisableAlarmItems(object[] oldDisableAlarmItems, Type stopType)
        {
            if (oldDisableAlarmItems != null)
            {
                NewStatusCommandToken.DisableAlarmItem[] newObjects = new NewStatusCommandToken.DisableAlarmItem[oldDisableAlarmItems.Length];
                OldStatusCommandCredentials.DisableAlarmItem[] currentObjects = (OldStatusCommandCredentials.DisableAlarmItem[]) oldDisableAlarmItems;

                for (int i = 0; i < newObjects.Length; i ++)
                {
                    newObjects[i] = (NewStatusCommandToken.DisableAlarmItem)LocalConvertToNewDisableAlarmItem(currentObjects[i], typeof(NewStatusCommandToken.DisableAlarmItem));
                }
                if (newObjects.GetType() == stopType)
                    return newObjects;
            }
            return null;
        }

        /// <summary>
        /// The parameter name differs from the type handled. The value is cast to DisableAlarmItem,
        /// and a non-null value of another type throws InvalidCastException.
        /// </summary>
        private static object LocalConvertToNewDisableAlarmItem(object oldSnoozeBaseItem, Type stopType)
        {
            if (oldSnoozeBaseItem != null)
            {
                NewStatusCommandToken.DisableAlarmItem newObject = new NewStatusCommandToken.DisableAlarmItem();
                OldStatusCommandCredentials.DisableAlarmItem currentObject = (OldStatusCommandCredentials.DisableAlarmItem)oldSnoozeBaseItem;

                // When EventTypes is null the target property is left as the constructor set it
                // rather than assigned. AvailableEventTypes below is treated the same way.
                if (currentObject.EventTypes != null)
                {
                    newObject.EventTypes = (NewStatusCommandToken.EventType[])LocalConvertToNewEventTypes(currentObject.EventTypes, typeof(NewStatusCommandToken.EventType[]));
                }
                if (currentObject.AvailableEventTypes != null)
                {
                    newObject.AvailableEventTypes = (NewStatusCommandToken.EventType[])LocalConvertToNewEventTypes(currentObject.AvailableEventTypes, typeof(NewStatusCommandToken.EventType[]));
                }

                newObject.Comment = currentObject.Comment;
                newObject.DisableAlarmItemId = currentObject.DisableAlarmItemId;
                newObject.ExtensionData = currentObject.ExtensionData;
                newObject.SourceId = currentObject.SourceId;
                newObject.SourceName = currentObject.SourceName;
                newObject.Time = currentObject.Time;

                if (newObject.GetType() == stopType)
                    return newObject;
            }
            return null;
        }

        /// <summary>
        /// Requires an array whose runtime type is EventType[]. Both the chosen and the available
        /// event type lists of a disable item pass through here.
        /// </summary>
        private static object[] LocalConvertToNewEventTypes(object[] oldEventTypes, Type stopType)
        {
            if (oldEventTypes != null)
            {
                NewStatusCommandToken.EventType[] newObjects = new NewStatusCommandToken.EventType[oldEventTypes.Length];
                OldStatusCommandCredentials.EventType[] currentObjects = (OldStatusCommandCredentials.EventType[]) oldEventTypes;

                for (int i = 0; i < newObjects.Length; i ++)
                {
                    newObjects[i] = (NewStatusCommandToken.EventType)LocalConvertToNewEventType(currentObjects[i], typeof(NewStatusCommandToken.EventType));
                }
                if (newObjects.GetType() == stopType)
                    return newObjects;
            }
            return null;
        }

        private static object LocalConvertToNewEventType(object oldEventType, Type stopType)
        {
            if (oldEventType != null)
            {
                NewStatusCommandToken.EventType newObject = new NewStatusCommandToken.EventType();
                OldStatusCommandCredentials.EventType currentObject = (OldStatusCommandCredentials.EventType)oldEventType;

                newObject.AutoCloseMessage = currentObject.AutoCloseMessage;
                newObject.DefaultSourceKind = currentObject.DefaultSourceKind;
                newObject.ExtensionData = currentObject.ExtensionData;
                newObject.GroupID = currentObject.GroupID;
                newObject.ID = currentObject.ID;
                newObject.Message = currentObject.Message;
                // ServerType is converted by an explicit cast to TargetServerType rather than
                // through a helper, so no null check applies to it.
                newObject.ServerType = (NewStatusCommandToken.TargetServerType)currentObject.ServerType;
                newObject.SourceKinds = currentObject.SourceKinds;

                if (newObject.GetType() == stopType)
                    return newObject;
            }
            return null;
        }

        /// <summary>
        /// Mirrors the disable state conversion. Items is rebuilt through the suppression item
        /// array helper and stays null when absent.
        /// </summary>
        private static object LocalConvertToNewSuppressStatusObjectState(object oldSuppressStatusObjectState, Type stopType)
        {
            if (oldSuppressStatusObjectState != null)
            {
                NewStatusCommandToken.SuppressStatusObjectState newObject = new NewStatusCommandToken.SuppressStatusObjectState();
                OldStatusCommandCredentials.SuppressStatusObjectState currentObject = (OldStatusCommandCredentials.SuppressStatusObjectState)oldSuppressStatusObjectState;

                newObject.ExtensionData = currentObject.ExtensionData;
                newObject.Items = (NewStatusCommandToken.SuppressStatusItem[])LocalConvertToNewSuppressStatusItems(currentObject.Items, typeof(NewStatusCommandToken.SuppressStatusItem[]));

                if (newObject.GetType() == stopType)
                    return newObject;
            }
            return null;
        }

        /// <summary>
        /// Requires an array whose runtime type is SuppressStatusItem[]. The length, order and null
        /// entries are kept.
        /// </summary>
        private static object[] LocalConvertToNewSuppressStatusItems(object[] oldSuppressStatusItems, Type stopType)
        {
            if (oldSuppressStatusItems != null)
            {
                NewStatusCommandToken.SuppressStatusItem[] newObjects = new NewStatusCommandToken.SuppressStatusItem[oldSuppressStatusItems.Length];
                OldStatusCommandCredentials.SuppressStatusItem[] currentObjects = (OldStatusCommandCredentials.SuppressStatusItem[]) oldSuppressStatusItems;

                for (int i = 0; i < newObjects.Length; i ++)
                {
                    newObjects[i] = (NewStatusCommandToken.SuppressStatusItem)LocalConvertToNewSuppressStatusItem(currentObjects[i], typeof(NewStatusCommandToken.SuppressStatusItem));
                }
                if (newObjects.GetType() == stopType)
                    return newObjects;
            }
            return null;
        }

        /// <summary>
        /// SuppressStatusItem has no nested objects. Comment, source fields, item id and Time are
        /// assigned directly.
        /// </summary>
        private static object LocalConvertToNewSuppressStatusItem(object oldSuppressStatusItem, Type stopType)
        {
            if (oldSuppressStatusItem != null)
            {
                NewStatusCommandToken.SuppressStatusItem newObject = new NewStatusCommandToken.SuppressStatusItem();
                OldStatusCommandCredentials.SuppressStatusItem currentObject = (OldStatusCommandCredentials.SuppressStatusItem)oldSuppressStatusItem;

                newObject.Comment = currentObject.Comment;
                newObject.ExtensionData = currentObject.ExtensionData;
                newObject.SourceId = currentObject.SourceId;
                newObject.SourceName = currentObject.SourceName;
                newObject.SuppressStatusItemId = currentObject.SuppressStatusItemId;
                newObject.Time = currentObject.Time;

                if (newObject.GetType() == stopType)
                    return newObject;
            }
            return null;
        }
    }
}
