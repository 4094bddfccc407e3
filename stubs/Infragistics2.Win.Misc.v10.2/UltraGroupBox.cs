// Stand-in for Infragistics.Win.Misc.UltraGroupBox: a Windows Forms group box (its content padding is
// the box's Padding).
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
    public class UltraGroupBox : GroupBox, System.ComponentModel.ISupportInitialize
    {
        public System.Drawing.Color BackColorInternal
        {
            get { return BackColor; }
            set { BackColor = value; }
        }

        /// <summary>The space between the box's border and its controls (the box's Padding).</summary>
        public GroupBoxPadding ContentPadding => new GroupBoxPadding(this);

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class GroupBoxPadding
    {
        private readonly GroupBox _box;

        internal GroupBoxPadding(GroupBox box)
        {
            _box = box;
        }

        public int Left
        {
            get { return _box.Padding.Left; }
            set { _box.Padding = new Padding(value, _box.Padding.Top, _box.Padding.Right, _box.Padding.Bottom); }
        }

        public int Top
        {
            get { return _box.Padding.Top; }
            set { _box.Padding = new Padding(_box.Padding.Left, value, _box.Padding.Right, _box.Padding.Bottom); }
        }

        public int Right
        {
            get { return _box.Padding.Right; }
            set { _box.Padding = new Padding(_box.Padding.Left, _box.Padding.Top, value, _box.Padding.Bottom); }
        }

        public int Bottom
        {
            get { return _box.Padding.Bottom; }
            set { _box.Padding = new Padding(_box.Padding.Left, _box.Padding.Top, _box.Padding.Right, value); }
        }
    }
}
