using System.Windows;
using System.Windows.Input;

namespace VideoOS.RemoteClient.Plugin.GisMap.View.Buildings
{
    /// <summary>
    /// Level list item that displays information about a level and selects it on mouse click
    /// </summary>
    public partial class LevelItem
    {
        public LevelItem()
        {
            InitializeComponent();
        }

        /// <summary>
        /// DataContext must be a MapLevel, otherwise the cast throws.
        /// </summary>
        private void Item_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ((GisMapData.MapBuildings.MapLevel) DataContext).Select();
        }
    }
}
