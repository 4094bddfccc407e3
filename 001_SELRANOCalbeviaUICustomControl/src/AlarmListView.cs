using System;
using System.Windows.Forms;

namespace SELRANO.Calbevia.UI.CustomControl
{
    /// <summary>
    /// A ListView that reports its vertical scrolling through onScroll, so that a list can load
    /// its next page when it is scrolled to its end (ScrollEventType.Last).
    /// </summary>
    public class AlarmListView : ListView
    {
        private const int WM_VSCROLL = 0x115;

        public event ScrollEventHandler onScroll;

        public AlarmListView()
        {
            View = View.Details;
            FullRowSelect = true;
            DoubleBuffered = true;
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (m.Msg == WM_VSCROLL && onScroll != null)
            {
                // The low word of wParam is the scroll request; its codes are ScrollEventType's.
                ScrollEventType type = (ScrollEventType)(m.WParam.ToInt64() & 0xFFFF);
                onScroll(this, new ScrollEventArgs(type, 0));
            }
        }
    }
}
