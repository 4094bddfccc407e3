using System;
using System.Linq;
using System.Runtime.Serialization;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The view as the old viewer client service and the server's view handling (ServerIView) hold it; the work is
    /// done by <see cref="View"/>.
    /// </summary>
    [DataContract(Name = "ViewInfo", Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    internal sealed class ViewOld
    {
        [DataMember] internal string Id { get; set; }
        [DataMember] internal string Name { get; set; }
        [DataMember] internal string Description { get; set; }
        [DataMember] internal string DefinitionXml { get; set; }
        [DataMember] internal ViewOptionsOld ViewOptions { get; set; }
        [DataMember] internal DateTime CreatedDate { get; set; }
        [DataMember] internal DateTime LastModified { get; set; }

        internal static ViewOld[] QueryViews(IGeminiRequestContext requestContext, string viewGroupId)
        {
            return ConvertToViewOlds(View.QueryViewsByIds(requestContext, View.QueryViewIds(requestContext, viewGroupId)));
        }

        internal static ViewOld QueryView(IGeminiRequestContext requestContext, string viewId)
        {
            return ConvertToViewOld(View.QueryView(requestContext, viewId));
        }

        /// <summary>
        /// Null when the group has no view of that name that the caller may read.
        /// </summary>
        internal static ViewOld QueryViewByName(IGeminiRequestContext requestContext, string parentId, string viewName)
        {
            return QueryViews(requestContext, parentId).FirstOrDefault(view => view.Name == viewName);
        }

        internal static ViewOld CreateView(IGeminiRequestContext requestContext, string viewGroupId, ViewOld viewOld)
        {
            return ConvertToViewOld(View.CreateView(requestContext, viewGroupId, ConvertToView(viewOld)));
        }

        internal static ViewOld UpdateView(IGeminiRequestContext requestContext, ViewOld viewOld)
        {
            View view = ConvertToView(viewOld);
            // The id of the call is the one that is updated; UserDefinedId only names a new view.
            view.Id = viewOld.Id;
            return ConvertToViewOld(View.UpdateView(requestContext, view));
        }

        internal static void DeleteView(IGeminiRequestContext requestContext, string viewId)
        {
            View.DeleteView(requestContext, viewId);
        }

        /// <summary>
        /// The old service names no Smart Client, as ViewItemGeneric's ClearViewItem names none.
        /// </summary>
        internal static ViewOld ClearView(IGeminiRequestContext requestContext, string viewId)
        {
            return ConvertToViewOld(View.ClearView(requestContext, viewId, null));
        }

        internal static ViewOld ApplyViewToView(IGeminiRequestContext requestContext, string sourceViewId, string destinationViewId)
        {
            return ConvertToViewOld(View.ApplyViewToView(requestContext, sourceViewId, destinationViewId, null));
        }

        internal static ViewOld[] ConvertToViewOlds(View[] views)
        {
            return views.Select(ConvertToViewOld).ToArray();
        }

        private static ViewOld ConvertToViewOld(View view)
        {
            if (view == null)
                return null;
            return new ViewOld
            {
                Id = view.Id,
                Name = view.Name,
                Description = view.Description,
                DefinitionXml = view.DefinitionXml,
                CreatedDate = view.CreatedDate,
                LastModified = view.LastModified,
                ViewOptions = new ViewOptionsOld
                {
                    UserDefinedId = view.Id,
                    CustomProperties = view.CustomProperties,
                    ViewItems = ViewItemOld.ConvertToViewItemOlds(view.ViewItems ?? new ViewItem[0])
                }
            };
        }

        /// <summary>
        /// A non-empty UserDefinedId is the id of the view, as for view items.
        /// </summary>
        private static View ConvertToView(ViewOld viewOld)
        {
            ViewOptionsOld options = viewOld.ViewOptions ?? new ViewOptionsOld();
            return new View
            {
                Id = string.IsNullOrEmpty(options.UserDefinedId) ? viewOld.Id : options.UserDefinedId,
                Name = viewOld.Name,
                Description = viewOld.Description,
                DefinitionXml = viewOld.DefinitionXml,
                CustomProperties = options.CustomProperties,
                ViewItems = ViewItemOld.ConvertToViewItems(options.ViewItems)
            };
        }
    }

    /// <summary>
    /// The settings and view items of a view in the old viewer client service.
    /// </summary>
    [DataContract(Name = "ViewOptions", Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    internal sealed class ViewOptionsOld
    {
        [DataMember] internal string UserDefinedId { get; set; }
        [DataMember] internal CustomProperty[] CustomProperties { get; set; }
        [DataMember] internal ViewItemOld[] ViewItems { get; set; }
    }
}
