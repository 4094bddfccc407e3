/*
 * Picks the tooltip content template: string content gets TextTemplate, and anything else, null
 * included, gets CustomTemplate.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace VideoOS.Platform.UI.Controls
{
	/// <summary>
	/// ToolTip content selector
	/// </summary>
	internal class ToolTipContentTemplateSelector : DataTemplateSelector
	{
		public DataTemplate TextTemplate { get; set; }
		public DataTemplate CustomTemplate { get; set; }

		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			if (item is string)
			{
				return TextTemplate;
			}
			else
			{
				return CustomTemplate;
			}
		}
	}
}
