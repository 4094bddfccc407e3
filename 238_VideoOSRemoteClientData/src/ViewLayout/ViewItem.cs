/*
 * One cell of a view layout, with a position and a size from System.Drawing. Both start at zero,
 * and their public setters let XML and binary serialization round-trip them.
 */
using System;
using System.Drawing;

namespace VideoOS.RemoteClient.Data.ViewLayout
{
    [Serializable]
    public class ViewItem
    {
        private Point _position = new Point();
        private Size _size = new Size();

        public Point Position
        {
            get { return _position; }
            set { _position = value; }
        }

        public Size Size
        {
            get { return _size; }
            set { _size = value; }
        }
    }
}
