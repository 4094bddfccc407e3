/*
 * Chooses StringTemplate for string items and defers to the base DataTemplateSelector for anything
 * else, including null.
 */
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.Administration.WpfControls.Wizards
{
	public class TypeTemplateSelector  : DataTemplateSelector
	{
		public DataTemplate StringTemplate {get; set;}
		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			if (!(item is string))
			{
				return base.SelectTemplate(item, container);
			}

			return StringTemplate;
		}
	}
}
