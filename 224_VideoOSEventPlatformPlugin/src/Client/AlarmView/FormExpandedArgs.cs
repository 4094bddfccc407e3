/*
 * Event arguments carrying a size that is fixed at construction and read-only afterwards.
 */
using System;
using System.Drawing;

namespace VideoOS.Event.PlatformPlugin.Client.AlarmView
{
    public class FormExpandedArgs : System.EventArgs
    {
        private Size _size;

        public FormExpandedArgs(Size size)
        {
            _size = size;
        }        

        public Size Size
        {
            get { return _size; }
        }
    }
}
