using System;
using System.Threading;
using System.Windows.Forms;

namespace SELRANO.Calbevia.UI.CustomControl
{
    /// <summary>
    /// How <see cref="AnimateControl.AnimateWindow"/> shows or hides a window.
    /// </summary>
    [Flags]
    public enum AnimateWindowStyle
    {
        /// <summary>Hides the window; without it the window is shown.</summary>
        AW_HIDE = 0x00010000,

        /// <summary>Fades the window in or out.</summary>
        AW_BLEND = 0x00080000
    }

    /// <summary>
    /// Shows and hides windows and panels with a short animation.
    /// </summary>
    public static class AnimateControl
    {
        private const int StepTime = 20;

        /// <summary>
        /// Shows or hides the control of the handle, fading a form over the time (in ms) with
        /// AW_BLEND; returns when done, false where the handle is no control of this process.
        /// </summary>
        public static bool AnimateWindow(IntPtr handle, int time, AnimateWindowStyle style)
        {
            Control control = Control.FromHandle(handle);
            if (control == null)
            {
                return false;
            }

            bool hide = (style & AnimateWindowStyle.AW_HIDE) != 0;
            Form form = control as Form;
            if (form == null || (style & AnimateWindowStyle.AW_BLEND) == 0)
            {
                control.Visible = !hide;
                return true;
            }

            double opacity = form.Opacity;
            int steps = Math.Max(1, time / StepTime);
            if (!hide)
            {
                form.Opacity = 0;
                form.Visible = true;
            }
            for (int i = 1; i <= steps; i++)
            {
                form.Opacity = opacity * (hide ? steps - i : i) / steps;
                form.Update();
                Thread.Sleep(time / steps);
            }
            if (hide)
            {
                form.Visible = false;
            }
            form.Opacity = opacity;
            return true;
        }

        /// <summary>
        /// Slides a tool panel up out of its place; the panel stays where it was, for the caller to
        /// hide.
        /// </summary>
        public static void AnimateToolPanelTop(Control panel)
        {
            int top = panel.Top;
            for (int y = top; y > top - panel.Height; y -= Math.Max(1, panel.Height / 10))
            {
                panel.Top = y;
                panel.Update();
                Thread.Sleep(StepTime);
            }
            panel.Top = top;
        }
    }
}
