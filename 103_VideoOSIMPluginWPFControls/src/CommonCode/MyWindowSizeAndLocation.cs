/*
 * Records a window's position, size and state, plus the screen rectangle of an optional content
 * control inside it. All values are set once by the constructor. A maximized window is recorded as
 * covering the virtual screen from origin 0,0. The control rectangle starts equal to the window
 * rectangle and is replaced by the control's screen coordinates when a control is given.
 * Exceptions are logged rather than thrown, so a failure can leave the object only partly filled.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using VideoOS.Platform;

namespace VideoOS.IM.Plugin.WPFControls.CommonCode
{
    /// <summary>
    /// Entity which store information about window size and location
    /// </summary>
    public class MyWindowSizeAndLocation
    {
        /// <summary>
        /// inWindow is stored as-is; inControl only drives the control rectangle and is not kept.
        /// </summary>
        public MyWindowSizeAndLocation(double inLeft, double inTop, Size inSize, WindowState inState, ContentControl inControl = null, Window inWindow = null)
        {
            try
            {
                WindowObj = inWindow;
                WinLeft = inLeft;
                WinTop = inTop;
                WinWidth = 100; WinHeight = 100;

                WinWidth = inSize.Width;
                WinHeight = inSize.Height;
                WinState = inState;

                if (WinState == WindowState.Maximized)
                {
                    // VirtualScreen spans all monitors, e.g. two 1920x1080 screens side by side
                    // give 3840x1080.
                    WinWidth = System.Windows.Forms.SystemInformation.VirtualScreen.Width;
                    WinHeight = System.Windows.Forms.SystemInformation.VirtualScreen.Height;
                    WinLeft = 0;
                    WinTop = 0;
                }

                // Defaults used when no control is passed, or when reading its coordinates fails
                // below.
                ControlLeft = WinLeft;
                ControlTop = WinTop;
                ControlWidth = WinWidth;
                ControlHeight = WinHeight;

                if (inControl != null)
                {
                    // PointToScreen returns device-pixel screen coordinates and throws
                    // InvalidOperationException when the control is not attached to a presentation
                    // source; the catch below logs that.
                    Point leftUpperCorner = inControl.PointToScreen(new Point(0, 0));
                    Point rightBottomCorner = inControl.PointToScreen(new Point(inControl.ActualWidth, inControl.ActualHeight));

                    ControlLeft = leftUpperCorner.X;
                    ControlTop = leftUpperCorner.Y;
                    // Size comes from the two converted corners, so it includes DPI scaling, e.g.
                    // 200 units wide at 150% scaling gives 300.
                    ControlWidth = rightBottomCorner.X - leftUpperCorner.X;
                    ControlHeight = rightBottomCorner.Y - leftUpperCorner.Y;
                }
            }
            catch (Exception ex)
            {
                // Logs through the platform environment manager, with the type name standing in
                // for the method name.
                EnvironmentManager.Instance.Log(typeof(MyWindowSizeAndLocation).Name, true, nameof(MyWindowSizeAndLocation), "Exception happened", ex);
            }
        }

        /// <summary>
        /// Window object itself
        /// </summary>
        public Window WindowObj { get; set; }
        /// <summary>
        /// Window Left
        /// </summary>
        public double WinLeft {get;set;}
        /// <summary>
        /// Window Top
        /// </summary>
        public double WinTop { get; set; }
        /// <summary>
        /// Window Width
        /// </summary>
        public double WinWidth { get; set; }
        /// <summary>
        /// Window Height
        /// </summary>
        public double WinHeight { get; set; }
        /// <summary>
        /// Window State
        /// </summary>
        public WindowState WinState { get; set; }

        // --- cotrol specific properties
        /// <summary>
        /// Control Left
        /// </summary>
        public double ControlLeft { get; set; }
        /// <summary>
        /// Control Top
        /// </summary>
        public double ControlTop { get; set; }
        /// <summary>
        /// Control Width
        /// </summary>
        public double ControlWidth { get; set; }
        /// <summary>
        /// Control Height
        /// </summary>
        public double ControlHeight { get; set; }
    }
}
