/*
 * Turns flow documents into XAML strings and deep-copies them by writing and re-parsing that XAML.
 */
using System.Windows.Documents;
using System.Windows.Markup;

namespace VideoOS.RemoteClient.Plugin.TextViewItem.Utils
{
    public static class FlowDocumentExtensions
    {
        public static string Serialize(this FlowDocument document)
        {
            // A null document is saved as an empty FlowDocument, so a string is always returned.
            if (document == null)
                document = new FlowDocument();
            return XamlWriter.Save(document);
        }

        public static FlowDocument Clone(this FlowDocument document)
        {
            // The copy is a full round trip through XAML, and null input returns null rather than
            // an empty document.
            if (document != null)
                return (FlowDocument)XamlReader.Parse(document.Serialize());

            return null;
        }
    }
}
