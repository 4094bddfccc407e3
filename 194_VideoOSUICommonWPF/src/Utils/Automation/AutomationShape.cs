using System.Windows.Automation.Peers;
using System.Windows.Media;
using System.Windows.Shapes;

namespace VideoOS.UI.Common.WPF.Utils.Automation
{
    /// <summary>
    /// A shape of a given outline that UI automation sees (a plain shape has no automation peer), so that an overlay
    /// shape such as a bounding box can be found by its automation id.
    /// </summary>
    public class AutomationShape : Shape
    {
        /// <summary>
        /// The outline drawn; an empty geometry while none is set.
        /// </summary>
        public Geometry Polygon { get; set; }

        protected override Geometry DefiningGeometry => Polygon ?? Geometry.Empty;

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new FrameworkElementAutomationPeer(this);
        }
    }
}
