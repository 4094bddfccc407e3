/*
 * A one-way multi-binding converter that picks the list of two-step verification providers for the
 * bound user type. It reads that list from a dictionary keyed by user type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using VideoOS.Mobile.Management;
using VideoOS.Mobile.TwoStepsVerification.Common;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.TwoStepsVerification
{
    public class ProvidersFilter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var result = new List<ITwoStepsVerificationProvider>();
            // values[0] must be the provider dictionary and values[1] the user type. A wrong type
            // in either slot, or a missing key, leaves the empty list in place, so the binding
            // never gets null.
            if (values[1] is TSVUserType providerUserType &&
                values[0] is Dictionary<TSVUserType, List<ITwoStepsVerificationProvider>> dictWithProviders &&
                dictWithProviders.ContainsKey(providerUserType))
            {
                // Returns the dictionary's own list instance, not a new list.
                result = dictWithProviders[providerUserType];
            }

            return result;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
