using System;
using System.Windows.Forms;
using AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet;

namespace VideoOS.RemoteClient.Plugin.Carrousel
{
    public class MyImageViewer : AxImageViewerDotNet
    {
        #region Private fields

        /// <summary>
        /// Private backing events replace the base KeyDown and KeyUp, which the hosted control does
        /// not raise for these keys.
        /// </summary>
        private event KeyEventHandler myKeyDownEvent, myKeyUpEvent;

        #endregion

        #region Public methods

        /// <summary>
        /// Windows message identifiers
        /// </summary>
        public enum WinMsg : int
        {
            WM_GETDLGCODE = 0x0087,
            WM_SETREDRAW = 0x000B,
            WM_CANCELMODE = 0x001F,
            WM_NOTIFY = 0x004E,
            WM_KEYDOWN = 0x0100,
            WM_KEYUP = 0x0101,
            WM_CHAR = 0x0102,
            WM_SYSKEYDOWN = 0x0104,
            WM_SYSKEYUP = 0x0105,
            WM_COMMAND = 0x0111,
            WM_MENUCHAR = 0x0120,
            WM_MOUSEMOVE = 0x0200,
            WM_LBUTTONDOWN = 0x0201,
            WM_MOUSELAST = 0x0209,
            WM_USER = 0x0400,
            WM_REFLECT = WM_USER + 0x1C00
        }

        /// <summary>
        /// Occurs when a key is pressed while the control has focus.
        /// </summary>
        public new event KeyEventHandler KeyDown
        {
            add { myKeyDownEvent += value; }
            remove { myKeyDownEvent -= value; }
        }
        
        /// <summary>
        /// Occurs when a key is released while the control has focus.
        /// </summary>
        public new event KeyEventHandler KeyUp
        {
            add { myKeyUpEvent += value; }
            remove { myKeyUpEvent -= value; }
        }

        /// <summary>
        /// Processes keyboard Windows messages before message is dispatched to the appropriate handler.
        /// </summary>
        /// <param name="msg">Reference to keyboard Windows message.</param>
        /// <returns>True if message is processed; otherwise false.</returns>
        public override bool PreProcessMessage(ref Message msg)
        {

            // Key messages are caught here, before dispatch, so subscribers see the key before the
            // hosted viewer acts on it.
            if (msg.Msg == (int)WinMsg.WM_KEYDOWN)
            {
                // For WM_KEYDOWN, WParam holds the virtual key code, which maps straight onto Keys
                // without modifier bits.
                Keys kp = (Keys) msg.WParam;
                //Send key down event
                if (myKeyDownEvent != null)
                {
                    KeyEventArgs ke = new KeyEventArgs(kp);
                    myKeyDownEvent(this, ke);
                    if (ke.Handled == true)
                    {
                        // Setting Result and returning true marks the message as consumed, so the
                        // viewer never receives the key.
                        msg.Result = new IntPtr(1);
                        return true;
                    }
                }
            }
            else if (msg.Msg == (int)WinMsg.WM_KEYUP)
            {
                // The same handling applies on key release, so a handler can consume the press and
                // the release as a pair.
                Keys kp = (Keys)msg.WParam;
                if (myKeyUpEvent != null)
                {
                    //Send key up event
                    KeyEventArgs ke = new KeyEventArgs(kp);
                    myKeyUpEvent(this, ke);
                    if (ke.Handled == true)
                    {
                        msg.Result = new IntPtr(1);
                        return true;
                    }
                }
            }
            // Unhandled keys and all other messages follow the normal preprocessing path.
            return base.PreProcessMessage(ref msg);
        }

        #endregion
    }
}
