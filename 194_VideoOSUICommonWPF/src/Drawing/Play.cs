using System.Windows.Media;

namespace VideoOS.UI.Common.WPF.Drawing
{
    /// <summary>
    /// The icon of playing: a triangle pointing right.
    /// </summary>
    public class Play : DrawingIcon
    {
        protected override Geometry Figure => Geometry.Parse("M 25,10 L 85,50 L 25,90 Z");
    }
}
