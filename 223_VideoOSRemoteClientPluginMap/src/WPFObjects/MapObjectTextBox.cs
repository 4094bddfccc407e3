using System.Windows.Controls;

namespace VideoOS.RemoteClient.Plugin.Map.WPFObjects
{
    /// <summary>
    /// A text element placed on the map: a text box whose text, font, colours and editing settings the element's display XML
    /// keeps (XamlHandling.SaveTextbox and LoadTextBox), edited through the font and colour tools.
    /// </summary>
    internal class MapObjectTextBox : TextBox
    {
    }
}
