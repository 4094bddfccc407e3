// Stand-in for Infragistics.Win.ManagedContainerControlBase: the base of the panels that a
// component (the dock manager) places in a form and manages.
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win
{
    public class ManagedContainerControlBase : Panel
    {
        /// <summary>The component that manages the panel.</summary>
        public Component Owner { get; set; }
    }
}
