/*
 * Multi-binding converter that returns true when the provider in values[1] is in the provider
 * collection in values[0]. Unlike the IsChecked converter, it falls back to true, not false, when
 * there are not exactly three values or either of the first two is null or the wrong type.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Data;
using VideoOS.Mobile.TwoStepsVerification.Common;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.TwoStepsVerification
{
    public class AddedTwoStepsVerificationProviderToIsEnabledConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter,
                              System.Globalization.CultureInfo culture)
        {
            if (values == null || values.Length != 3 ||
                (values[0] == null || (values[0] is ObservableCollection<ITwoStepsVerificationProvider>) == false) ||
                (values[1] == null || (values[1] is ITwoStepsVerificationProvider) == false))
                return true;

            // Contains compares with the provider type's default equality; a collection {A} with
            // provider B gives false.
            return (values[0] as ObservableCollection<ITwoStepsVerificationProvider>).Contains(
                values[1] as ITwoStepsVerificationProvider);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter,
                                    System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
