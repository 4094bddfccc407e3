using System.Windows;

namespace VideoOS.RemoteClient.Plugin.Map.WPFObjects
{
    /// <summary>
    /// Interaction logic for MapWPFItem.xaml
    /// </summary>
    internal partial class MapWPFItem : ResourceDictionary
    {
    }
}
