/*
 * Multi-value binding converter that shows the template criteria empty state. It expects three
 * bound values, two Visibility values and an int count. It returns Visible only when neither
 * Visibility is Visible and the count is zero. For example, (Collapsed, Hidden, 0) gives Visible
 * and (Collapsed, Collapsed, 1) gives Collapsed. A value of the wrong type, such as an unset
 * binding, gives Collapsed.
 */
#nullable enable

using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Views.SearchTemplates
{
	/// <summary>
	/// Returns <see cref="Visibility.Visible"/> when neither of the first two values is visible and no search is in progress.
	/// </summary>
	internal class SearchTemplateCriteriaEmptyStateConverter : MarkupExtension, IMultiValueConverter
	{
		/// <summary>
		/// Returning the instance lets XAML use the converter directly as a markup extension,
		/// without a resource entry.
		/// </summary>
		public override object ProvideValue(IServiceProvider serviceProvider) => this;

		/// <inheritdoc />
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			if (values[0] is Visibility isTemplateModifiedVisible && (isTemplateModifiedVisible != Visibility.Visible) &&
				values[1] is Visibility isResultPanelEmptyViewVisible && (isResultPanelEmptyViewVisible != Visibility.Visible) &&
				values[2] is int { } countInProgress && (countInProgress == 0))
			{
				return Visibility.Visible;
			}

			return Visibility.Collapsed;
		}

		/// <inheritdoc />
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
			=> throw new NotImplementedException();
	}
}
