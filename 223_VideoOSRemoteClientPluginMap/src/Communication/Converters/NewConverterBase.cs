/*
 * Declares the contract for turning older service data objects into their newer counterparts,
 * grouped into general map elements, map plugin extensions and status data. Every member takes and
 * returns object, so callers cast results to the concrete new type themselves, and a wrong input
 * type can only be caught inside an implementation. Most element kinds come as a pair: one single
 * conversion and one array conversion. Every call also carries a stopType argument, and its use is
 * left to the implementation.
 */
using System;

namespace VideoOS.RemoteClient.Plugin.Map.Communication.Converters
{
    /// <summary>
    /// Concrete converters derive from this class and must override all of its abstract members.
    /// The class keeps no state of its own.
    /// </summary>
    public abstract class NewConverterBase
    {
        //General
        public abstract object ConvertToNewVisualElement(object oldVisualElement, Type stopType);
        public abstract object[] ConvertToNewVisualElements(object[] oldVisualElements, Type stopType);
        public abstract object ConvertToNewTypeId(object oldTypeId, Type stopType);
        public abstract object[] ConvertToNewTypeIds(object[] oldTypeIds, Type stopType);
        public abstract object ConvertToNewPosition(object oldPosition, Type stopType);
        public abstract object ConvertToNewTypeForTree(object oldTypeForTree, Type stopType);
        public abstract object[] ConvertToNewTypeForTrees(object[] oldTypeForTrees, Type stopType);
        public abstract object ConvertToNewTypeChanged(object oldTypeChanged, Type stopType);
        public abstract object ConvertToNewVisualElementChange(object oldVisualElementChange, Type stopType);
        public abstract object[] ConvertToNewVisualElementChanges(object[] oldVisualElementChanges, Type stopType);

        //Extension
        public abstract object[] ConvertToNewMapPlugins(object[] oldMapPlugins, Type stopType);
        public abstract object ConvertToNewMapPlugin(object oldMapPlugin, Type stopType);
        public abstract object[] ConvertToNewMapPluginTypes(object[] oldMapPluginTypes, Type stopType);
        public abstract object ConvertToNewMapPluginType(object oldMapPluginType, Type stopType);
        /// <summary>
        /// The two ConvertToNewMapPluginItems overloads differ only in taking an array or a single
        /// object. An argument whose static type is object[] binds to the array overload. An
        /// argument typed as object binds here, even if it holds an array at run time.
        /// </summary>
        public abstract object ConvertToNewMapPluginItems(object oldMapPluginItems, Type stopType);
        public abstract object[] ConvertToNewMapPluginItems(object[] oldMapPluginItems, Type stopType);
        public abstract object ConvertToNewMapPluginItem(object oldMapPluginItem, Type stopType);
        public abstract object[] ConvertToNewMapPluginContextMenuItems(object[] oldMapPluginContextMenuItems, Type stopType);
        public abstract object ConvertToNewMapPluginContextMenuItem(object oldMapPluginContextMenuItem, Type stopType);

        //Status
        public abstract object[] ConvertToNewMapObjectStates(object[] oldMapObjectStates, Type stopType);
        public abstract object ConvertToNewMapObjectState(object oldMapObjectState, Type stopType);
        public abstract object[] ConvertToNewMapObjectTreeNodes(object[] oldMapObjectTreeNodes, Type stopType);
        public abstract object ConvertToNewMapObjectTreeNode(object oldMapObjectTreeNode, Type stopType);
        public abstract object ConvertToNewVisualizationState(object oldViusaulizationState, Type stopType);
        public abstract object ConvertToNewAlarmObjectState(object oldAlarmObjectState, Type stopType);
    }
}
