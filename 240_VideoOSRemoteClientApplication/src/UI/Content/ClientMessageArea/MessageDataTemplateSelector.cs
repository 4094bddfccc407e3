/*
 * Chooses the list item template by the message's runtime type: one for export messages, one for
 * retrieval messages, and a shared one for any other message.
 */
using System.Windows;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.Data.Retrievals;

namespace VideoOS.RemoteClient.Application.UI.Content.ClientMessageArea
{
    /// <summary>
    /// Selects the data template matching the kind of client message.
    /// </summary>
    public class MessageDataTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // FindResource searches upward from the container and throws if the key is missing. A
            // null item, or a container that is not a FrameworkElement, returns null.
            if (container is FrameworkElement element && item != null)
            {
                if (item is ExportClientMessage)
                    return element.FindResource("ExportMessageTemplate") as DataTemplate;
                else if (item is RetrievalClientMessage)
                    return element.FindResource("EdgeRetrievalMessageTemplate") as DataTemplate;
                else
                    return element.FindResource("ClientMessageTemplate") as DataTemplate;
            }
            return null;
        }
    }
}
