using System;
using System.Collections.Generic;

using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Management Server entity ViewItemGeneric that implements the IGenericObjectSupport2 interface. See that interface for a description about the 
    /// members of this class.
    /// The ViewItem is not intended or documented for 3rd party usage.
    /// </summary>
    [EntityName("ViewItem")]
    internal sealed class ViewItemGeneric : IGenericObjectSupport2
    {
        /// <summary>
        /// Implementation of IGenericObjectSupport2.QueryObject2
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="entityName"></param>
        /// <param name="id"></param>
        /// <param name="propertiesToLoad"></param>
        /// <param name="clientVersion"></param>
        /// <returns></returns>
        public GenericObject2 QueryObject2(IGeminiRequestContext requestContext, string entityName, string id, string[] propertiesToLoad, int clientVersion)
        {
            // Returns null when no view item matches the id, because the converter passes null
            // through.
            return ConvertToGenericObject2(ViewItem.QueryViewItem(requestContext, id));
        }

        /// <summary>
        /// Implementation of IGenericObjectSupport2.QueryObjects
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="ids"></param>
        /// <param name="propertiesToLoad"></param>
        /// <param name="clientVersion"></param>
        /// <returns></returns>
        public GenericObject2[] QueryObjects(IGeminiRequestContext requestContext, string[] ids, string[] propertiesToLoad, int clientVersion)
        {
            // Every element of the array is converted, so a null entry becomes a null entry in the
            // result.
            return ConvertToGenericObject2s(ViewItem.QueryViewItemsByIds(requestContext, ids));
        }

        /// <summary>
        /// Implementation of IGenericObjectSupport2.QueryObjectCollectionIds
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="entityName"></param>
        /// <param name="parentEntityName"></param>
        /// <param name="parentId"></param>
        /// <param name="propertiesToLoad"></param>
        /// <param name="clientVersion"></param>
        /// <returns></returns>
        public string[] QueryObjectCollectionIds(IGeminiRequestContext requestContext, string entityName, string parentEntityName, string parentId, string[] propertiesToLoad, int clientVersion)
        {
            // Only a "View" parent is understood. Any other parent kind gets an empty array, not
            // an error, so callers can ask every entity type for children.
            if (parentEntityName == "View")
            {
                return ViewItem.QueryViewItemIds(requestContext, parentId);
            }
            return new string[0];
        }

        /// <summary>
        /// Implementation of IGenericObjectSupport2.CreateObject2
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="entityName"></param>
        /// <param name="properties"></param>
        /// <param name="customProperties"></param>
        /// <param name="clientVersion"></param>
        /// <returns></returns>
        public GenericObject2 CreateObject2(IGeminiRequestContext requestContext, string entityName, ObjectProperty2[] properties, CustomProperty[] customProperties, int clientVersion)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Implementation of IGenericObjectSupport2.UpdateObject2
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="genericObject"></param>
        /// <param name="customProperties"></param>
        /// <param name="clientVersion"></param>
        /// <returns></returns>
        public GenericObject2 UpdateObject2(IGeminiRequestContext requestContext, GenericObject2 genericObject, CustomProperty[] customProperties, int clientVersion)
        {
            // Only Id, DefinitionXml and ViewId come over from the generic object. Position and
            // any other field keep the defaults of a new ViewItem.
            ViewItem viewItem = ConvertToViewItem(genericObject);
            // The custom properties arrive apart from the generic object and must be attached
            // before the update, or they would be lost.
            viewItem.CustomProperties = customProperties;

            // The reply is built from what UpdateViewItem returns, so the client sees the stored
            // state rather than an echo of its own request.
            return ConvertToGenericObject2(ViewItem.UpdateViewItem(requestContext, viewItem));
        }

        /// <summary>
        /// Implementation of IGenericObjectSupport2.DeleteObject2
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="id"></param>
        /// <param name="clientVersion"></param>
        public void DeleteObject2(IGeminiRequestContext requestContext, string id, int clientVersion)
        {
            // This removes through View.DeleteView with the given id, not through a ViewItem
            // operation.
            View.DeleteView(requestContext, id);
        }

        /// <summary>
        /// Passes null as the third argument of ViewItem.ClearViewItem.
        /// </summary>
        internal static GenericObject2 ClearViewItem(IGeminiRequestContext requestContext, string viewItemId)
        {
            return ConvertToGenericObject2(ViewItem.ClearViewItem(requestContext, viewItemId, null));
        }

        /// <summary>
        /// Passes true as the fourth argument of ViewItem.ChangeViewItemId.
        /// </summary>
        internal static void ChangeViewItemId(IGeminiRequestContext requestContext, string existingId, string newId)
        {
            ViewItem.ChangeViewItemId(requestContext, existingId, newId, true);
        }

        /// <summary>
        /// Maps a ViewItem to its generic form with three properties. A null item gives null, so
        /// single-item queries can report "not found" without throwing.
        /// </summary>
        private static GenericObject2 ConvertToGenericObject2(ViewItem viewItem)
        {
            if (viewItem == null)
                return null;
            List<ObjectProperty2> properties = new List<ObjectProperty2>();
            properties.Add(new ObjectProperty2("Id", viewItem.Id));
            properties.Add(new ObjectProperty2("DefinitionXml", viewItem.DefinitionXml));
            properties.Add(new ObjectProperty2("ViewId", viewItem.ViewId));
            
            List<RelationProperty> relations = new List<RelationProperty>();
            // The View relation is added only when ViewId is set, so an item with no parent view
            // gets an empty relations array.
            if (!string.IsNullOrEmpty(viewItem.ViewId))
                relations.Add(new RelationProperty("View", viewItem.ViewId));

            return new GenericObject2(viewItem.Id, "ViewItem", properties.ToArray(), relations.ToArray());
        }

        /// <summary>
        /// The input must not be null, since foreach would throw. Order and length follow the
        /// input.
        /// </summary>
        private static GenericObject2[] ConvertToGenericObject2s(ViewItem[] viewItems)
        {
            List<GenericObject2> list = new List<GenericObject2>();

            foreach (ViewItem viewItem in viewItems)
                list.Add(ConvertToGenericObject2(viewItem));
            
            return list.ToArray();
        }

        /// <summary>
        /// Uses only the property array. Relations and the top-level id of the generic object are
        /// ignored.
        /// </summary>
        private static ViewItem ConvertToViewItem(GenericObject2 genericObject)
        {
            return ConvertToViewItem(genericObject.Properties);
        }

        /// <summary>
        /// Convert generic representation to ViewItem
        /// </summary>
        /// <param name="properties"></param>
        /// <returns></returns>
        internal static ViewItem ConvertToViewItem(ObjectProperty2[] properties)
        {
            ViewItem viewItem = new ViewItem();

            if (GenericObjectHelper2.Contains(properties, "Id"))
                viewItem.Id = GenericObjectHelper2.GetProperty<String>(properties, "Id");
            
            if (GenericObjectHelper2.Contains(properties, "DefinitionXml"))
                viewItem.DefinitionXml = GenericObjectHelper2.GetProperty<String>(properties, "DefinitionXml");
            
            if (GenericObjectHelper2.Contains(properties, "ViewId"))
                viewItem.ViewId = GenericObjectHelper2.GetProperty<String>(properties, "ViewId");
            
            return viewItem;
        }
    }
}
