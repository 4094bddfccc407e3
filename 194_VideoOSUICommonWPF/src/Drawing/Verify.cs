using System.Windows.Media;

namespace VideoOS.UI.Common.WPF.Drawing
{
    /// <summary>
    /// The icon of verifying: a check mark.
    /// </summary>
    public class Verify : DrawingIcon
    {
        protected override Geometry Figure => Geometry.Parse("M 10,55 L 24,41 L 42,59 L 78,20 L 92,34 L 42,86 Z");
    }
}
