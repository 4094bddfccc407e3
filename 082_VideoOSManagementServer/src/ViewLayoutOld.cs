/*
 * Lists the view layouts of a view group in the old viewer client data contract. It fetches the
 * layout ids for the group, loads those layouts through ViewLayout and copies each into a
 * ViewLayoutOld, with DefinitionXml passed as is. A single layout is found by filtering that list
 * by name.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The view layout as the old viewer client service sends it; the work is done by <see cref="ViewLayout"/>.
    /// </summary>
    [DataContract(Name = "ViewLayoutInfo", Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    internal sealed class ViewLayoutOld
    {
        [DataMember] internal string Id { get; set; }
        [DataMember] internal string Name { get; set; }
        [DataMember] internal string Description { get; set; }
        [DataMember] internal string DefinitionXml { get; set; }
        [DataMember] internal DateTime CreatedDate { get; set; }
        [DataMember] internal DateTime LastModified { get; set; }

        internal static ViewLayoutOld[] QueryViewLayouts(IGeminiRequestContext requestContext, string parentId)
        {
            string[] ids = ViewLayout.QueryViewLayoutIdsByViewGroupId(requestContext, parentId);
            return ViewLayout.QueryViewLayoutByIds(requestContext, ids).Select(ConvertToViewLayoutOld).ToArray();
        }

        /// <summary>
        /// Null when the group has no layout of that name.
        /// </summary>
        internal static ViewLayoutOld QueryViewLayout(IGeminiRequestContext requestContext, string parentId, string viewLayoutName)
        {
            // Loads every layout of the group and compares names with ==, which is ordinal and
            // case-sensitive; the first match in query order wins.
            return QueryViewLayouts(requestContext, parentId).FirstOrDefault(viewLayout => viewLayout.Name == viewLayoutName);
        }

        /// <summary>
        /// Fields are copied one to one, and a null layout gives null rather than throwing.
        /// </summary>
        private static ViewLayoutOld ConvertToViewLayoutOld(ViewLayout viewLayout)
        {
            if (viewLayout == null)
                return null;
            return new ViewLayoutOld
            {
                Id = viewLayout.Id,
                Name = viewLayout.Name,
                Description = viewLayout.Description,
                DefinitionXml = viewLayout.DefinitionXml,
                CreatedDate = viewLayout.CreatedDate,
                LastModified = viewLayout.LastModified
            };
        }
    }
}
