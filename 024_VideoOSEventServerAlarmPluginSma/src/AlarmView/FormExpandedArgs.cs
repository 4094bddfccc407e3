/*
 * Event arguments carrying a System.Drawing Size fixed at construction; as a struct, it is copied
 * into the args.
 */
using System;
using System.Drawing;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    public class FormExpandedArgs : EventArgs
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
