using System;
using System.Globalization;
using System.Windows.Data;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Views.Controls.SearchCategory
{
    /// <summary>
    /// The "value" of a popup of whether it's open or not does not match the "unopened" state
    /// which is too the value you define for its binding.
    /// However it's normally used not to close a popup but to open it hence the particular behavior
    /// that's required here.
    /// </summary>
    public class EditPopupIsOpenValueConverter : IMultiValueConverter
    {
        /// <summary>
        /// The popup counts as open only when its own view model is the same instance as the one
        /// marked open. A null or non-matching value gives false.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var popupSearchDefinitionViewModel = values[0] as ISearchDefinitionViewModel;
            var currentOpenSearchDefinitionViewModel = values[1] as ISearchDefinitionViewModel;

            return popupSearchDefinitionViewModel != null &&
                   ReferenceEquals(popupSearchDefinitionViewModel, currentOpenSearchDefinitionViewModel);
        }

        /// <summary>
        /// Opening writes nothing back. Closing writes null to the second source, which clears the
        /// open view model. The first source is never written.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            //// Only allow setter when false to not have to deal with multiple instances different popup
            //// changing is more simple like that.
            return new[] {Binding.DoNothing, (bool) value ? Binding.DoNothing : null};
        }
    }
}
