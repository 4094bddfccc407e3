using System.Windows;

namespace VideoOS.RemoteClient.Plugin.GisMap.View.Buildings
{
    /// <summary>
    /// Result value of snapping a drag and drop position to an item position on the level navigator
    /// </summary>
    public class LevelListSnapResults
    {
        /// <summary>
        /// Item width
        /// </summary>
        public double Width;

        /// <summary>
        /// Item position
        /// </summary>
        public Point Position;

        /// <summary>
        /// Index of item in list
        /// </summary>
        public int IndexInList;

        /// <summary>
        /// If the user is near the upper or lower edge of the list, it desires a scroll like sliding effect
        /// </summary>
        public ScrollAction ScrollDesire;
    }
}
