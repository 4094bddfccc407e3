/*
 * Translates view items between the current ViewItem model and an older
 * ViewItemInfo/ViewItemOptions data contract. Reads go through View and writes, clears and id
 * changes go through ViewItem, and each result is mapped back to the old shape. On the way in, a
 * non-empty UserDefinedId in the options replaces the item's Id. On the way out, the options
 * object is always returned empty.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// This _Old_ContainerConfigurationInfo is for compatibility reasons and it will soon be replaced. Do not use it.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects", Name = "ViewItemInfo")]
    internal sealed class ViewItemOld
    {
        [DataMember] internal string Id { get; set; }
        [DataMember] internal int Position { get; set; }
        [DataMember] internal string DefinitionXml { get; set; }
        /// <summary>
        /// Options sent by the client carry the custom properties and an optional replacement id.
        /// ConvertToViewItem reads both, so this must be set on incoming objects.
        /// </summary>
        [DataMember] internal ViewItemOldOptions ViewItemOptions { get; set; }

        internal static ViewItemOld[] QueryViewItems(IGeminiRequestContext requestContext, string viewId)
        {
            return ConvertToViewItemOlds(View.QueryViewItems(requestContext, viewId));
        }

        internal static ViewItemOld QueryViewItem(IGeminiRequestContext requestContext, string viewItemId)
        {
            return ConvertToViewItemOld(View.QueryViewItem(requestContext, viewItemId));
        }

        internal static ViewItemOld UpdateViewItem(IGeminiRequestContext requestContext, ViewItemOld viewItemOld)
        {
            // Round trip: the old object is converted to a ViewItem, stored, and the stored result
            // is converted back. Any UserDefinedId or custom properties are applied on the way in
            // but not echoed on the way out.
            return ConvertToViewItemOld(ViewItem.UpdateViewItem(requestContext, ConvertToViewItem(viewItemOld)));
        }

        /// <summary>
        /// The old service names no Smart Client, as ViewItemGeneric does.
        /// </summary>
        internal static ViewItemOld ClearViewItem(IGeminiRequestContext requestContext, string viewItemId)
        {
            return ConvertToViewItemOld(ViewItem.ClearViewItem(requestContext, viewItemId, null));
        }

        internal static void ChangeViewItemId(IGeminiRequestContext requestContext, string existingId, string newId)
        {
            ViewItem.ChangeViewItemId(requestContext, existingId, newId);
        }

        private static ViewItemOld ConvertToViewItemOld(ViewItem viewItem)
        {
            if (viewItem == null)
                return null;
            // Position is carried over, but ViewItemOptions is a fresh empty object, so
            // UserDefinedId and CustomProperties come back unset.
            return new ViewItemOld { Id = viewItem.Id, DefinitionXml = viewItem.DefinitionXml, Position = viewItem.Position, ViewItemOptions = new ViewItemOldOptions()};
        }

        internal static ViewItemOld[] ConvertToViewItemOlds(ViewItem[] viewItems)
        {
            List<ViewItemOld> list = new List<ViewItemOld>();

            // A null entry in the input maps to a null entry at the same index, because
            // ConvertToViewItemOld returns null for null.
            foreach (ViewItem viewItem in viewItems)
                list.Add(ConvertToViewItemOld(viewItem));
            
            return list.ToArray();
        }

        private static ViewItem ConvertToViewItem(ViewItemOld viewItemOld)
        {
            ViewItem viewItem = new ViewItem();
            viewItem.Id = viewItemOld.Id;
            viewItem.DefinitionXml = viewItemOld.DefinitionXml;
            viewItem.Position = viewItemOld.Position;
            // Custom properties live in the options on the old shape and move to the top level of
            // ViewItem.
            viewItem.CustomProperties = viewItemOld.ViewItemOptions.CustomProperties;

            // Example: Id "A" with UserDefinedId "B" yields a ViewItem with Id "B"; with
            // UserDefinedId null or "" the Id stays "A".
            if (!string.IsNullOrEmpty(viewItemOld.ViewItemOptions.UserDefinedId))
                viewItem.Id = viewItemOld.ViewItemOptions.UserDefinedId;
            
            return viewItem;
        }
        internal static ViewItem[] ConvertToViewItems(ViewItemOld[] viewItems)
        {
            List<ViewItem> list = new List<ViewItem>();

            // A null input array yields an empty array rather than an exception.
            if (viewItems != null)
            {
                foreach (ViewItemOld viewItem in viewItems)
                    list.Add(ConvertToViewItem(viewItem));
            }

            return list.ToArray();
        }
    }

    /// <summary>
    /// This _Old_ContainerConfigurationOptions is for compatibility reasons and it will soon be replaced. Do not use it.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects", Name = "ViewItemOptions")]
    internal sealed class ViewItemOldOptions
    {
        [DataMember] internal string UserDefinedId { get; set; }
        [DataMember] internal CustomProperty[] CustomProperties { get; set; }
    }
}
