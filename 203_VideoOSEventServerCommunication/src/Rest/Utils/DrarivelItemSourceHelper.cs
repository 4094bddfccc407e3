using System;
using System.Linq;

namespace VideoOS.EventServer.Communication.Rest.Utils
{
    public class DrarivelItemSource
    {
        public ParentType ParentType { get; set; }
        public Guid ParentId { get; set; }
        public Guid DrarivelItemId { get; set; }
    }

    public enum ParentType
    {
        DrarivelKind,
        DrarivelItem
    }

    public static class DrarivelItemSourceHelper
    {
        /// <summary>
        /// Accepts "/{parentGuid}/drarivelItems/{itemGuid}" or
        /// "drarivelKinds/{kindGuid}/drarivelItems/{itemGuid}". On any failure it returns false with
        /// drarivelItemSource left null. A null path throws.
        /// </summary>
        public static bool TryParseDrarivelItem(
            string restResourcePath,
            out DrarivelItemSource drarivelItemSource)
        {
            drarivelItemSource = null;

            // A leading slash yields an empty first part, e.g. "/g1/drarivelItems/g2" splits into "",
            // "g1", "drarivelItems", "g2".
            var urlParts = restResourcePath.Split('/');

            // The minimum parts allowed in the url are 4:  
            // empty value (1st part) + drarivelKinds/drarivelItems/{kindId|itemId} + guidValue
            // so the minimum number of parts is 4 OR MORE
            if (urlParts.Length < 4)
            {
                return false;
            }

            // resource path contains /drarivelItems - REQUIRED by any DrarivelItem resource path
            bool containsDrarivelItemsSubPath = urlParts[2]
                .Equals("drarivelItems", StringComparison.OrdinalIgnoreCase);
            if (!containsDrarivelItemsSubPath)
            {
                return false;
            }

            // parent guid is located to the left of /drarivelItems in the resource path
            string potentialParentGuidValue = urlParts[1];
            // Drarivel item id (guid value) is at the end of the resource path:
            // /{nodeId|drarivelKindG=uid}/drarivelItems/{item_guid}
            string lastResourcePathPart = urlParts.Last();

            // The item id is taken from the last part, so a trailing slash leaves an empty last
            // part and the parse fails.
            bool isParentGuid = Guid.TryParse(potentialParentGuidValue, out var parentId);
            if (!isParentGuid)
            {
                return false;
            }

            bool isDrarivelItemGuid = Guid.TryParse(lastResourcePathPart, out var drarivelItemId);
            if (!isDrarivelItemGuid)
            {
                return false;
            }

            // The parent is only a DRARIVEL kind when the path begins with "drarivelKinds" and has no
            // leading slash. Any other first part, including the empty one, means DrarivelItem.
            var parentType = urlParts.First().Equals("drarivelKinds", StringComparison.OrdinalIgnoreCase) ? ParentType.DrarivelKind : ParentType.DrarivelItem;
            
            drarivelItemSource = new DrarivelItemSource
            {
                ParentId = parentId,
                DrarivelItemId = drarivelItemId,
                ParentType = parentType
            };

            return true;
        }
    }
}
