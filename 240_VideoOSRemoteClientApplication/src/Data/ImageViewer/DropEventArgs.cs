/*
 * Mutable event data that pairs an untyped dropped object with the point where the drop happened.
 */
using System;
using System.Windows;

namespace VideoOS.RemoteClient.Application.Data.ImageViewer
{
    public class DropEventArgs : EventArgs
    {
        public object DropData
        {
            get;
            set;
        }

        public Point DropPoint
        {
            get;
            set;
        }
    }
}
