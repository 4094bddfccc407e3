/*
 * Chooses which of three data templates renders the editor for a search filter configuration:
 * inline, in a popup, or in a dialog. Built-in configuration types are sorted by type through the
 * two static helpers, and list selections also by their item count. Any other configuration type
 * falls back to the display mode that the view model's search attribute reports. An item that is
 * not a filter configuration gets the popup.
 */
using System.Windows;
using System.Windows.Controls;
using VideoOS.Platform.Search.FilterConfigurations;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Utils;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Views
{
    class AttributeEditControlTemplateSelector : DataTemplateSelector
    {
        [NotNull]
        public ISearchAttributeViewModel ViewModel { get; set; }

        [NotNull]
        public DataTemplate InlineTemplate { get; set; }
        [NotNull]
        public DataTemplate PopupTemplate { get; set; }
        [NotNull]
        public DataTemplate InDialogTemplate { get; set; }

        /// <summary>
        /// Each template property and the attribute go through NullCheck on every call, before the
        /// item is examined, so all of them must be set even when the item is not a filter
        /// configuration.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            ViewModel.NullCheck();
            ViewModel.SearchAttribute.NullCheck();
            InlineTemplate.NullCheck();
            PopupTemplate.NullCheck();
            InDialogTemplate.NullCheck();

            if (!(item is FilterConfigurationBase c))
            {
                return PopupTemplate;
            }
            // Both helpers get the same threshold of 2, so they split list selections without
            // overlap: 2 items gives inline (2 <= 2) and 3 items gives popup (3 > 2).
            if (IsKnownTypeToBeDisplayedInline(c, 2))
            {
                return InlineTemplate;
            }
            if (IsKnownTypeToBeDisplayedInPopup(c, 2))
            {
                return PopupTemplate;
            }

            // handle other c types (custom components etc.)
            var displayMode = ViewModel.SearchAttribute.GetFilterConfiguration().DisplayMode;
            // Dialog is tested before IsInline, so an InDialog mode gets the dialog template
            // whatever IsInline would return for it.
            if (displayMode == EditControlDisplayMode.InDialog)
            {
                return InDialogTemplate;
            }
            if (displayMode.IsInline())
            {
                return InlineTemplate;
            }
            return PopupTemplate;
        }

        /// <summary>
        /// Slider, range slider, text box and check box configurations are always inline. A list
        /// selection is inline only at or below the given item maximum, and every other type
        /// returns false.
        /// </summary>
        internal static bool IsKnownTypeToBeDisplayedInline(FilterConfigurationBase c, int listSelectionFilterMax)
        {
            if (c is SliderFilterConfiguration || c is RangeSliderFilterConfiguration || c is TextBoxFilterConfiguration || c is CheckBoxFilterConfiguration)
            {
                return true;
            }

            if (c is ListSelectionFilterConfiguration lc)
            {
                if (lc.Items.Count <= listSelectionFilterMax)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true for list selections above the maximum and for region selections. A list at
        /// or below the maximum returns false here and is claimed by the inline check instead.
        /// </summary>
        internal static bool IsKnownTypeToBeDisplayedInPopup(FilterConfigurationBase c, int listSelectionFilterMax)
        {
            if (c is ListSelectionFilterConfiguration lc)
            {
                if (lc.Items.Count > listSelectionFilterMax)
                {
                    return true;
                }
            }
            else if (c is RegionSelectionFilterConfiguration)
            {
                return true;
            }
            return false;
        }
    }
}
