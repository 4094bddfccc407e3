/*
 * Builds the localized size summary from two bound longs, total bytes and selected bytes. A total
 * of -1 shows the not-available text, and the selected size is appended only when it is positive.
 * Input with a different count or type produces an empty string.
 */
namespace VideoOS.RemoteClient.Application.UI.GlobalTools.EvidenceLock
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using VideoOS.RemoteClient.Application.UI.Common;
    using resources;

    public class SizeTextConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var result = string.Empty;
            if (values.Length == 2 && values[0] is long && values[1] is long)
            {
                var totalSize = (long)values[0];
                var selectedSize = (long)values[1];

                result = string.Format(
                    CultureInfo.CurrentCulture,
                    Strings.EvidenceLockResultsTotalSize,
                    totalSize == -1 ? Strings.EvidenceLockSizeNotAvailable : BytesToTextConverter.ConvertBytesToText((ulong)totalSize));

                // A selected size of zero or below adds nothing, so with no selection only the
                // total is shown.
                if (selectedSize > 0)
                {
                    result += " " + string.Format(
                        CultureInfo.CurrentCulture,
                        Strings.EvidenceLockResultsSelectedSize,
                        BytesToTextConverter.ConvertBytesToText((ulong)selectedSize));
                }
            }

            return result;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
