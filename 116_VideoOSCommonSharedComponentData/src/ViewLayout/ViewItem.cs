using System;
using System.Drawing;

namespace VideoOS.Common.SharedComponent.Data.ViewLayout
{
    /// <summary>
    /// A tile of a view layout, in the layout's 1000 by 1000 grid.
    /// </summary>
    [Serializable]
    public class ViewItem
    {
        public Point Position { get; set; }

        public Size Size { get; set; }
    }
}
