using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using VideoOS.IM.Common.Dto.DtoRequestObjectModels.Paging;

namespace VideoOS.IM.Plugin.WPFControls.CommonCode.Converters
{
    /// <summary>
    /// Convert Paging object into string for Page Navigators
    /// </summary>
    public class Converter_PagingText : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is DtoPaging dtoPaging)
            {
                // An empty result shows no range at all instead of "1-0".
                if (dtoPaging.TotalCount == 0)
                {
                    return string.Empty;
                }

                return FormattableString.Invariant($"{GetStartPagingRange(dtoPaging)}-{GetEndPagingRange(dtoPaging)}");
            }

            return DependencyProperty.UnsetValue;
        }

        /// <summary>
        /// Calculate Start Paging range for given page
        /// </summary>
        /// <param name="dtoPaging"></param>
        /// <returns></returns>
        private int GetStartPagingRange(DtoPaging dtoPaging)
        {
            // Page is 1-based: Page 2 with 25 per page starts at 26.
            return 1 + dtoPaging.Page * dtoPaging.CountPerPage - dtoPaging.CountPerPage;
        }

        /// <summary>
        /// Calculate End Paging renage fpr given page
        /// </summary>
        /// <param name="dtoPaging"></param>
        /// <returns></returns>
        private int GetEndPagingRange(DtoPaging dtoPaging)
        {
            // The last page is cut at the total: Page 3 with 25 per page and a total of 60 shows
            // "51-60".
            int ret = dtoPaging.Page * dtoPaging.CountPerPage;
            if (ret > dtoPaging.TotalCount)
            {
                ret = dtoPaging.TotalCount;
            }

            return ret;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
