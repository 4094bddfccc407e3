/*
 * Declares a sealed filter category with no members of its own; each constructor passes the name,
 * icon and custom filters straight to SearchFilterCategory.
 */
using System.Drawing;
using System.Collections.Generic;
using VideoOS.Platform.Search.FilterValues;
using VideoOS.Platform.Search.Results;
using VideoOS.Platform.Search.FilterConfigurations;
using VideoOS.Platform.Search.FilterValues.Standard;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.Search.FilterCategories
{
    public sealed class OtherSearchFilterCategory : SearchFilterCategory
    {
        public OtherSearchFilterCategory(string name, Icon icon, IEnumerable<SearchFilter> customSearchFilters)
            : base(name, icon, customSearchFilters)
        {
        }

        /// <summary>
        /// Same as the Icon overload, but takes a VideoOSIconSourceBase for the icon.
        /// </summary>
        public OtherSearchFilterCategory(string name, VideoOS.Platform.UI.Controls.VideoOSIconSourceBase iconSource, IEnumerable<SearchFilter> customSearchFilters)
            : base(name, iconSource, customSearchFilters)
        {
        }
    }
}
