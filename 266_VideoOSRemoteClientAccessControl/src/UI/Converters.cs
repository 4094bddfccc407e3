/*
 * Chooses a data template for credential-holder property items. A Property whose Value parses as
 * an absolute URI gets "LinkPropertyTemplate"; any other Property gets "PropertyTemplate". The
 * empty Converters class has no members.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.RemoteClient.AccessControl.UI
{
    internal class Converters
    {
    }

    /// <summary>
    /// DataTemplateSelector for switch between different types of HTML and String links for Credential Holder info
    /// </summary>
    internal class CredentialHolderPropertyTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Requires an exact Property type; subclasses, other items or non-FrameworkElement
            // containers return null, leaving the default template.
            if (container is FrameworkElement element && item is not null && item.GetType() == typeof(VideoOS.Platform.Data.Property))
            {
                return FindResource(element, ((VideoOS.Platform.Data.Property)item).Value);
            }

            return null;
        }

        /// <summary>
        /// Looked up through the element's resource chain; FrameworkElement.FindResource throws if
        /// the key is absent.
        /// </summary>
        private DataTemplate FindResource(FrameworkElement element, string value)
        {
            // A relative value such as "docs/page" is not absolute, so it gets the plain template.
            if (Uri.TryCreate(value, UriKind.Absolute, out var _))
            {
                return element.FindResource("LinkPropertyTemplate") as DataTemplate; 
            }

            return element.FindResource("PropertyTemplate") as DataTemplate;
        }
    }
}
