namespace VideoOS.RemoteClient.Plugin.Map.WPFObjects
{
    /// <summary>
    /// Interaction logic for MapWPFItem.xaml
    /// </summary>
    internal partial class MapWPFItem
    {
        /// <summary>
        /// Constructor for the MapWPFItem-class
        /// </summary>
        public MapWPFItem()
        {
            InitializeComponent();
        }
    }
}
