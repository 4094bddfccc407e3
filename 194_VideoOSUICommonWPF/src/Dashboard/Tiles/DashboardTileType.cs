namespace VideoOS.UI.Common.WPF.Dashboard.Tiles
{
    /// <summary>
    /// Holds the integer codes compared against DashboardTile.TileType; any other value matches
    /// neither branch in the tile view model.
    /// </summary>
    public class DashboardTileType
    {
        /// <summary>
        /// The type of the tile 0 = Server, 1 = Camera
        /// </summary>
        public const int Server = 0;

        /// <summary>
        /// The type of the tile 0 = Server, 1 = Camera
        /// </summary>
        public const int Camera = 1;
    }
}
