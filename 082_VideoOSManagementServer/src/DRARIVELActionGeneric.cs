/*
 * Translates between generic configuration objects named "DRARIVELAction" and DRARIVELAction
 * records, handing every read and write to the static DRARIVELAction methods, which do the
 * permission checks and validation. Incoming ObjectProperty2 arrays become a DRARIVELAction
 * through ConvertToDRARIVELAction, and its fields are then passed one by one to create or update.
 * The record read back from the component is turned into a GenericObject2 by
 * ConvertToGenericObject2. Both sides take property names from nameof, so the twelve names written
 * out match the names read back in. No method here uses the entityName, propertiesToLoad,
 * customProperties or clientVersion arguments.
 */
using System;
using System.Collections.Generic;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Maps DRARIVELAction business objects to and from generic configuration objects with the entity
    /// name "DRARIVELAction".
    /// </summary>
    [EntityName("DRARIVELAction")]
    internal sealed class DRARIVELActionGeneric : IGenericObjectSupport2
    {
        public GenericObject2 QueryObject2(IGeminiRequestContext requestContext, string entityName, string id, string[] propertiesToLoad, int clientVersion)
        {
            // An id with no matching action yields null, because ConvertToGenericObject2 passes
            // null through. The id is validated and GENERIC_READ is checked inside
            // QueryDRARIVELAction.
            return ConvertToGenericObject2(DRARIVELAction.QueryDRARIVELAction(requestContext, id));
        }

        public GenericObject2[] QueryObjects(IGeminiRequestContext requestContext, string[] ids, string[] propertiesToLoad, int clientVersion)
        {
            // Null entries in the queried array are dropped during conversion, so the result can
            // be shorter than that array, and positions need not line up with the ids asked for.
            return ConvertToGenericObject2s(DRARIVELAction.QueryDRARIVELActionsByIds(requestContext, ids));
        }

        public string[] QueryObjectCollectionIds(IGeminiRequestContext requestContext, string entityName, string parentEntityName, string parentId, string[] propertiesToLoad, int clientVersion)
        {
            // The parent arguments are ignored, so every action the component returns is listed,
            // whatever parent was asked for.
            DRARIVELAction[] drarivelActions = DRARIVELAction.QueryDRARIVELActions(requestContext);
            List<string> drarivelActionIds = new List<string>();
            foreach (DRARIVELAction drarivelAction in drarivelActions)
            {
                drarivelActionIds.Add(drarivelAction.Id);
            }
            // An empty component result gives an empty array here, not null.
            return drarivelActionIds.ToArray();
        }

        public GenericObject2 CreateObject2(IGeminiRequestContext requestContext, string entityName, ObjectProperty2[] properties, CustomProperty[] customProperties, int clientVersion)
        {
            // The Id comes only from the properties. If it is absent it becomes an empty string
            // and is left to the id check in CreateDRARIVELAction. CreatedDate and LastModified
            // may be read into the object but are not passed on.
            DRARIVELAction drarivelAction = ConvertToDRARIVELAction(properties);
            drarivelAction = DRARIVELAction.CreateDRARIVELAction(requestContext, drarivelAction.Id, drarivelAction.Name, drarivelAction.DefiningPluginId, drarivelAction.DefiningPluginName, drarivelAction.SelectionText, drarivelAction.DescriptionText, drarivelAction.PickerDefaultText, drarivelAction.DRARIVELKinds, drarivelAction.PickerDefaultText2, drarivelAction.DRARIVELKinds2);

            // The caller gets the record re-read from the component after creation, so it carries
            // the stored dates and the id in the form produced by GeminiResourceComponent.GetGuid.
            return ConvertToGenericObject2(drarivelAction);
        }

        public GenericObject2 UpdateObject2(IGeminiRequestContext requestContext, GenericObject2 genericObject, CustomProperty[] customProperties, int clientVersion)
        {
            // The id is taken from the Id property in the list, not from genericObject.Id, so a
            // list without Id sends an empty string to UpdateDRARIVELAction.
            DRARIVELAction drarivelAction = ConvertToDRARIVELAction(genericObject.Properties);
            // UpdateDRARIVELAction checks only write permission, name, plugin id and plugin name.
            // The description-template and picker-text rules that create enforces are not applied
            // on this path.
            drarivelAction = DRARIVELAction.UpdateDRARIVELAction(requestContext, drarivelAction.Id, drarivelAction.Name, drarivelAction.DefiningPluginId, drarivelAction.DefiningPluginName, drarivelAction.SelectionText, drarivelAction.DescriptionText, drarivelAction.PickerDefaultText, drarivelAction.DRARIVELKinds, drarivelAction.PickerDefaultText2, drarivelAction.DRARIVELKinds2);

            return ConvertToGenericObject2(drarivelAction);
        }

        public void DeleteObject2(IGeminiRequestContext requestContext, string id, int clientVersion)
        {
            // Checking for the action first turns a missing id into DRARIVELActionNotFoundException.
            // DeleteDRARIVELAction would otherwise go straight to the component.
            if (DRARIVELAction.QueryDRARIVELAction(requestContext, id) == null)
                throw new DRARIVELActionNotFoundException();

            DRARIVELAction.DeleteDRARIVELAction(requestContext, id);
        }

        #region Helpermethods

        private static GenericObject2[] ConvertToGenericObject2s(DRARIVELAction[] drarivelActions)
        {
            List<GenericObject2> drarivelActionList = new List<GenericObject2>();

            foreach (DRARIVELAction drarivelAction in drarivelActions)
            {
                GenericObject2 genericObject = ConvertToGenericObject2(drarivelAction);
                // Skips nulls, so the array holds only the actions that were found.
                if (genericObject != null)
                    drarivelActionList.Add(genericObject);
            }
            return drarivelActionList.ToArray();
        }

        private static GenericObject2 ConvertToGenericObject2(DRARIVELAction drarivelAction)
        {
            if (drarivelAction == null)
                return null;

            List<ObjectProperty2> propertyList = new List<ObjectProperty2>();
            propertyList.Add(new ObjectProperty2(nameof(DRARIVELAction.Id), drarivelAction.Id));
            propertyList.Add(new ObjectProperty2(nameof(DRARIVELAction.Name), drarivelAction.Name));
            propertyList.Add(new ObjectProperty2(nameof(DRARIVELAction.DefiningPluginId), drarivelAction.DefiningPluginId));
            propertyList.Add(new ObjectProperty2(nameof(DRARIVELAction.DefiningPluginName), drarivelAction.DefiningPluginName));
            propertyList.Add(new ObjectProperty2(nameof(DRARIVELAction.SelectionText), drarivelAction.SelectionText));
            propertyList.Add(new ObjectProperty2(nameof(DRARIVELAction.DescriptionText), drarivelAction.DescriptionText));
            propertyList.Add(new ObjectProperty2(nameof(DRARIVELAction.PickerDefaultText), drarivelAction.PickerDefaultText));
            propertyList.Add(new ObjectProperty2(nameof(DRARIVELAction.DRARIVELKinds), drarivelAction.DRARIVELKinds));
            propertyList.Add(new ObjectProperty2(nameof(DRARIVELAction.PickerDefaultText2), drarivelAction.PickerDefaultText2));
            propertyList.Add(new ObjectProperty2(nameof(DRARIVELAction.DRARIVELKinds2), drarivelAction.DRARIVELKinds2));
            propertyList.Add(new ObjectProperty2(nameof(DRARIVELAction.CreatedDate), drarivelAction.CreatedDate));
            propertyList.Add(new ObjectProperty2(nameof(DRARIVELAction.LastModified), drarivelAction.LastModified));

            // The entity name matches the EntityName attribute on this class, and the last
            // constructor argument is passed as null.
            return new GenericObject2(drarivelAction.Id, "DRARIVELAction", propertyList.ToArray(), null);
        }


        /// <summary>
        /// Only properties present in the array are copied. An absent Id becomes string.Empty, any
        /// other absent string stays null, and absent dates stay DateTime.MinValue. For example, an
        /// array holding only Name "Door" gives Id "", Name "Door", null plugin and text fields,
        /// and MinValue for both dates.
        /// </summary>
        private static DRARIVELAction ConvertToDRARIVELAction(ObjectProperty2[] properties)
        {
            DRARIVELAction drarivelAction = new DRARIVELAction();

            if (properties.Contains(nameof(DRARIVELAction.Id)))
                drarivelAction.Id = properties.GetProperty<string>(nameof(DRARIVELAction.Id));
            else
                drarivelAction.Id = string.Empty;

            if (properties.Contains(nameof(DRARIVELAction.Name)))
                drarivelAction.Name = properties.GetProperty<string>(nameof(DRARIVELAction.Name));

            if (properties.Contains(nameof(DRARIVELAction.DefiningPluginId)))
                drarivelAction.DefiningPluginId = properties.GetProperty<string>(nameof(DRARIVELAction.DefiningPluginId));
            if (properties.Contains(nameof(DRARIVELAction.DefiningPluginName)))
                drarivelAction.DefiningPluginName = properties.GetProperty<string>(nameof(DRARIVELAction.DefiningPluginName));
            if (properties.Contains(nameof(DRARIVELAction.SelectionText)))
                drarivelAction.SelectionText = properties.GetProperty<string>(nameof(DRARIVELAction.SelectionText));
            if (properties.Contains(nameof(DRARIVELAction.DescriptionText)))
                drarivelAction.DescriptionText = properties.GetProperty<string>(nameof(DRARIVELAction.DescriptionText));
            if (properties.Contains(nameof(DRARIVELAction.PickerDefaultText)))
                drarivelAction.PickerDefaultText = properties.GetProperty<string>(nameof(DRARIVELAction.PickerDefaultText));
            if (properties.Contains(nameof(DRARIVELAction.DRARIVELKinds)))
                drarivelAction.DRARIVELKinds = properties.GetProperty<string>(nameof(DRARIVELAction.DRARIVELKinds));
            if (properties.Contains(nameof(DRARIVELAction.PickerDefaultText2)))
                drarivelAction.PickerDefaultText2 = properties.GetProperty<string>(nameof(DRARIVELAction.PickerDefaultText2));
            if (properties.Contains(nameof(DRARIVELAction.DRARIVELKinds2)))
                drarivelAction.DRARIVELKinds2 = properties.GetProperty<string>(nameof(DRARIVELAction.DRARIVELKinds2));
            // The two date properties are read with GetProperty<DateTime>, and every other
            // property is read as a string.
            if (properties.Contains(nameof(DRARIVELAction.CreatedDate)))
                drarivelAction.CreatedDate = properties.GetProperty<DateTime>(nameof(DRARIVELAction.CreatedDate));
            if (properties.Contains(nameof(DRARIVELAction.LastModified)))
                drarivelAction.LastModified = properties.GetProperty<DateTime>(nameof(DRARIVELAction.LastModified));

            return drarivelAction;
        }
        #endregion
    }
}
