using System.Collections.Generic;
using System.Windows;

namespace VideoOS.Administration.WpfControls.Wizards
{
	/// <summary>
	/// Wizard properties container. Defines attached properties that can be set from the UI markup.
	/// </summary>
	public static class WizardProperties
	{
		/// <summary>
		/// The key is private, so HelpItems can be written only from OnHelpItemsChanged. Markup
		/// sets PageHelpItems instead.
		/// </summary>
		private static readonly DependencyPropertyKey HelpItemsKey = DependencyProperty.RegisterAttachedReadOnly("HelpItems", typeof(IEnumerable<HelpTopicDefinition>), typeof(WizardProperties), new PropertyMetadata());


		/// <summary>
		/// Gets the page title property object.
		/// </summary>
		public static readonly DependencyProperty PageTitleProperty = DependencyProperty.RegisterAttached("PageTitle", typeof (string), typeof (WizardProperties), new PropertyMetadata());	

		/// <summary>
		/// Gets the page description property object.
		/// </summary>
		public static readonly DependencyProperty PageDescriptionProperty = DependencyProperty.RegisterAttached("PageDescription", typeof(string), typeof(WizardProperties), new PropertyMetadata());

		/// <summary>
		/// Gets the page help topic items object.
		/// </summary>
		public static readonly DependencyProperty PageHelpItemsProperty = DependencyProperty.RegisterAttached("PageHelpItems", typeof(object), typeof(WizardProperties), new PropertyMetadata(OnHelpItemsChanged));

		/// <summary>
		/// Gets the page help topic items object.
		/// </summary>
		public static readonly DependencyProperty HelpItemsProperty = HelpItemsKey.DependencyProperty;

		/// <summary>
		/// Sets the page title.
		/// </summary>
		/// <param name="element"> Page element.</param>
		/// <param name="value">Page title.</param>
		public static void SetPageTitle(DependencyObject element, string value)
		{
			if (element == null)
			{
				throw new System.ArgumentNullException("element");
			}

			element.SetValue(PageTitleProperty, value);
		}

		/// <summary>
		/// Gets the page title.
		/// </summary>
		/// <param name="element">Page element</param>
		/// <returns>Page title</returns>
		public static string GetPageTitle(DependencyObject element)
		{
			if (element == null)
			{
				throw new System.ArgumentNullException("element");
			}

			return (string)element.GetValue(PageTitleProperty);
		}

		/// <summary>
		/// Set page description.
		/// </summary>
		/// <param name="element">Page element.</param>
		/// <param name="value">Page description.</param>
		public static void SetPageDescription(DependencyObject element, string value)
		{
			if (element == null)
			{
				throw new System.ArgumentNullException("element");
			}

			element.SetValue(PageDescriptionProperty, value);
		}

		/// <summary>
		/// Gets the page description of given page element.
		/// </summary>
		/// <param name="element">Page element.</param>
		/// <returns>Page description.</returns>
		public static string GetPageDescription(DependencyObject element)
		{
			if (element == null)
			{
				throw new System.ArgumentNullException("element");
			}

			return (string)element.GetValue(PageDescriptionProperty);
		}

		/// <summary>
		/// Sets the page help topic items attached property value.
		/// </summary>
		/// <param name="element">Page element.</param>
		/// <param name="value">New attached property value.</param>
		public static void SetPageHelpItems(DependencyObject element, object value)
		{
			if (element == null)
			{
				throw new System.ArgumentNullException("element");
			}

			element.SetValue(PageHelpItemsProperty, value);
		}

		/// <summary>
		/// Gets the page help topic items attached property value.
		/// </summary>
		/// <param name="element">Page element.</param>
		/// <returns>Current attached property value.</returns>
		public static object GetPageHelpItems(DependencyObject element)
		{
			if (element == null)
			{
				throw new System.ArgumentNullException("element");
			}

			return element.GetValue(PageHelpItemsProperty);
		}

		/// <summary>
		/// Turns the loose PageHelpItems value into a sequence. A string becomes a text-only topic,
		/// a single definition becomes a list of one, and a collection is used as given. Null or
		/// any other type gives an empty list.
		/// </summary>
		private static void OnHelpItemsChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs eventArgs)
		{
			var resultList = new List<HelpTopicDefinition>();
			IEnumerable<HelpTopicDefinition> finalResult = resultList;

			var textDescriptionAssignment = eventArgs.NewValue as string;
			if (textDescriptionAssignment != null)
			{
				resultList.Add(new HelpTopicDefinition{Text = textDescriptionAssignment});
			}

			var topicDefinitionAssignment = eventArgs.NewValue as HelpTopicDefinition;
			if (topicDefinitionAssignment != null)
			{
				resultList.Add(topicDefinitionAssignment);
			}

			// A collection assigned here is stored by reference.
			var collection = eventArgs.NewValue as IEnumerable<HelpTopicDefinition>;
			if (collection != null)
			{
				finalResult = collection;
			}

			dependencyObject.SetValue(HelpItemsKey, finalResult);
		}

		/// <summary>
		/// Gets the help items.
		/// </summary>
		public static IEnumerable<HelpTopicDefinition> GetHelpItems(DependencyObject element)
		{
			if (element == null)
			{
				throw new System.ArgumentNullException("element");
			}

			// This returns null until PageHelpItems has been set on the element.
			return (IEnumerable<HelpTopicDefinition>)element.GetValue(HelpItemsProperty);
		}
	}
}
