// Stand-in for Infragistics.Win.UltraWinScrollBar.UltraScrollBar: a Windows Forms horizontal scroll
// bar; its ScrollBarInfo sets the range that Value moves in. A change of Value is ValueChanged.
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinScrollBar
{
    /// <summary>
    /// The bar is always horizontal in this stub, unlike the real UltraScrollBar, whose orientation
    /// can be set.
    /// </summary>
    public class UltraScrollBar : HScrollBar
    {
        public UltraScrollBar()
        {
            ScrollBarInfo = new ScrollBarInfo(this);
        }

        public ScrollBarInfo ScrollBarInfo { get; }

        public Size NonAutoSize
        {
            get { return Size; }
            set { Size = value; }
        }
    }

    public class ScrollBarInfo
    {
        private readonly ScrollBar _scrollBar;

        internal ScrollBarInfo(ScrollBar scrollBar)
        {
            _scrollBar = scrollBar;
        }

        public bool Enabled
        {
            get { return _scrollBar.Enabled; }
            set { _scrollBar.Enabled = value; }
        }

        public int Minimum
        {
            get { return _scrollBar.Minimum; }
            set { _scrollBar.Minimum = value; }
        }

        public int Maximum
        {
            get { return _scrollBar.Maximum; }
            set { _scrollBar.Maximum = value; }
        }

        public ScrollBarLook ScrollBarLook { get; set; }

        public bool SetFocusOnClick { get; set; }
    }

    public class ScrollBarLook
    {
        public Appearance TrackAppearance { get; set; }

        public Appearance Appearance { get; } = new Appearance();

        public Appearance ButtonAppearance { get; } = new Appearance();

        public ScrollBarArrowStyle ScrollBarArrowStyle { get; set; }
    }

    public enum ScrollBarArrowStyle { Default, None, BothAtLeftTop, BothAtRightBottom, OneAtEachEnd, WindowsVista }
}
