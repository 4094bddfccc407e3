using System;
using System.Collections.Generic;
using VideoOS.Common.Integration.Security;
using System.Diagnostics;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// The debugger shows these items as type.name.
    /// </summary>
    [DebuggerDisplay("ReportSecurityAttributeItemType. {SecurityType,nq}.{Name,nq}")]
    public class ReportSecurityAttributeItemType
    {
        public string ID { get; private set; }

        public string Name { get; private set; }

        public string ParentID { get; private set; }

        /// <summary>
        /// Either null or a type name like: "Camera", "Microphone", "Speaker", "Metadata", "Input", "Output", "SmartWall" or "View"
        /// (Should be one of SecurityEditorTypeNames... but may be other so use string)
        /// </summary>
        public string SecurityType { get; private set; }

        public string Definition { get; private set; }

        public int DisplayOrder { get; private set; }

        /// <summary>
        /// When true, permission lookups also report a time profile name for this attribute.
        /// </summary>
        public bool TimeProfileBased { get; private set; }

        /// <summary>
        /// When true, device permission lookups also report a playback time limit for this
        /// attribute.
        /// </summary>
        public bool TimeBackwardBased { get; private set; }

        /// <summary>
        /// List of types that are children of this type, or an empty list.
        /// </summary>
        public IList<ReportSecurityAttributeItemType> Children { get; private set; }

        /// <summary>
        /// Construct a <see cref="ReportSecurityAttributeItemType"/>.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="parentID"></param>
        /// <param name="securityType"></param>
        /// <param name="definition"></param>
        /// <param name="displayOrder"></param>
        /// <param name="timeProfileBased"></param>
        /// <param name="timeBackwardBased"></param>
        public ReportSecurityAttributeItemType(string id, string name, string parentID, string securityType, string definition, int displayOrder, bool timeProfileBased, bool timeBackwardBased)
        {
            ID = id;
            Name = name;
            ParentID = parentID;
            SecurityType = securityType;
            Definition = definition;
            DisplayOrder = displayOrder;
            TimeProfileBased = timeProfileBased;
            TimeBackwardBased = timeBackwardBased;
            Children = new List<ReportSecurityAttributeItemType>();
        }

        /// <summary>
        /// Get all the security attribute items from the <paramref name="securityManager"/>, item types with empty SecurityType and the nodes with required type.
        /// </summary>
        /// <param name="securityManager"></param>
        /// <param name="securityType">Not null. Use SecurityEditorTypeNames.XXX</param>
        /// <returns></returns>
        public static Dictionary<string, ReportSecurityAttributeItemType> GetSecurityAttributeItemTypes(SecurityManager securityManager, string securityType)
        {
            if (securityManager == null)
                throw new ArgumentNullException("securityManager");

            Dictionary<string, ReportSecurityAttributeItemType> items = new Dictionary<string, ReportSecurityAttributeItemType>();

            // Rows with no security type are kept for every requested type. Typed rows are kept
            // only when their type matches the requested one exactly, and the match is
            // case-sensitive.
            foreach (SecurityDataSet.SecurityAttributesRow row in securityManager.DataSet.SecurityAttributes.Rows)
            {
                // If no type or the type is same as above, then include in the result.
                if (String.IsNullOrEmpty(row.SecurityType))
                {
                    // Include
                    items.Add(row.SecurityAttributeID, new ReportSecurityAttributeItemType(row.SecurityAttributeID, row.Name, row.ParentSecurityAttributeName, row.SecurityType, row.Definition, row.DisplayOrder, row.TimeProfileBased, row.TimeBackwardBased));
                }
                else if (row.SecurityType == securityType)
                {
                    // Include
                    items.Add(row.SecurityAttributeID, new ReportSecurityAttributeItemType(row.SecurityAttributeID, row.Name, row.ParentSecurityAttributeName, row.SecurityType, row.Definition, row.DisplayOrder, row.TimeProfileBased, row.TimeBackwardBased));
                }
            }

            // Add all children to their parents (tricky if type has child with different type than its parents, but .. just build it as if everything there is the "filterType" type.
            // Don't think this is important)
            foreach(ReportSecurityAttributeItemType item in items.Values)
            {
                // Only add child if parent is included
                if (items.ContainsKey(item.ParentID))
                {
                    items[item.ParentID].Children.Add(item);
                }
            }

            return items;
        }

        /// <summary>
        /// Get all leaves from the items in itemTypes.
        /// Null is not allowed for <paramref name="itemTypes"/>
        /// </summary>
        /// <param name="itemTypes"></param>
        /// <returns></returns>
        public static IList<ReportSecurityAttributeItemType> GetAllLeaves(Dictionary<string, ReportSecurityAttributeItemType> itemTypes)
        {
            if (itemTypes == null)
                throw new ArgumentNullException("itemTypes");

            List<ReportSecurityAttributeItemType> items = new List<ReportSecurityAttributeItemType>();

            foreach (ReportSecurityAttributeItemType item in itemTypes.Values)
            {
                // An item counts as a leaf when it has no children among the filtered items, so a
                // parent whose children were all filtered out is returned as a leaf.
                if (item.Children.Count == 0)
                {
                    items.Add(item);
                }
            }

            return items;
        }
    }
}
