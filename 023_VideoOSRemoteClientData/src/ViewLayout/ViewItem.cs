/*
 * One cell of a view layout, given by its integer position and size, both zero by default; the
 * class is marked serializable.
 */
using System;
using System.Drawing;

namespace VideoOS.RemoteClient.Data.ViewLayout
{
    [Serializable]
    public class ViewItem
    {
        private Point _position;

        public Point Position
        {
            get => _position;
            set => _position = value;
        }

        private Size _size;

        public Size Size
        {
            get => _size;
            set => _size = value;
        }
    }
}
