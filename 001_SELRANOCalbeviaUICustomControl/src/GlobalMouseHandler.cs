/*
 * Once added as an application message filter, watches mouse-move messages and raises the static
 * MouseMovedEvent with the screen cursor position, only when it differs from the last one
 * reported.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SELRANO.Calbevia.UI.CustomControl
{
    public class GlobalMouseHandler : IMessageFilter
    {
        private const int WM_MOUSEMOVE = 0x0200;
        /// <summary>
        /// Starts at (0,0), so a first move landing exactly there raises nothing.
        /// </summary>
        private Point previousMousePosition;
        public bool PreFilterMessage(ref Message m)
        {
            if (m.Msg == WM_MOUSEMOVE)
            {
                Point currentMousePosition = Control.MousePosition;
                if (previousMousePosition != currentMousePosition)
                {
                    previousMousePosition = currentMousePosition;
                    MouseMovedEvent.Invoke(this, new MouseEventArgs(MouseButtons.None, 0,
                        currentMousePosition.X, currentMousePosition.Y, 0));
                }
            }
            // Returning false lets every message still reach its target control.
            return false;
        }
        /// <summary>
        /// The empty default handler keeps Invoke from meeting a null delegate.
        /// </summary>
        public static event EventHandler<MouseEventArgs> MouseMovedEvent = (d, e) => { };
    }
}
