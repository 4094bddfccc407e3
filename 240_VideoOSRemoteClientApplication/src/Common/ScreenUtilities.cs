using System.Drawing;
using System.Windows.Forms;
using VideoOS.Common;

namespace VideoOS.RemoteClient.Application.Common
{
    /// <summary>
    /// Utilities to be used for working with Screen. 
    /// </summary>
    public class ScreenUtilities
    {
        /// <summary>
        /// Returns the part of the screen that is occupied by the working area but also 
        /// excluding the area the autohide taskbar is occupying when the mouse 
        /// is not over it.
        /// </summary>
        /// <param name="screen"></param>
        /// <returns></returns>
        public static Rectangle GetWorkingExTaskbar(Screen screen)
        {
            // Stays the empty rectangle (0,0,0,0) only when the taskbar reports a position the
            // switch does not list.
            Rectangle workingArea = new Rectangle();
            Taskbar taskbar = null;

            // If the Taskbar constructor throws InvalidOperationException, taskbar stays null and
            // the screen's working area is returned unchanged.
            try
            {
                taskbar = new Taskbar();
            }
            catch (System.InvalidOperationException)
            {
                // The taskbar information may not be available; the working area is then used as is.
            }
            if (taskbar != null && taskbar.AutoHide)
            {
                // The taskbar counts as belonging to this screen only when its location falls
                // inside this screen's working area.
                if (screen.WorkingArea.Contains(taskbar.Location))
                {
                    // The taskbar is autohided and located on this screen
                    switch (taskbar.Position)
                    {
                        case Taskbar.TaskbarPosition.Unknown:
                            workingArea = screen.WorkingArea;
                            break;
                        case Taskbar.TaskbarPosition.Left:
                            // One pixel is taken from the edge where the hidden taskbar sits. For
                            // example, a 1920x1040 area at (0,0) with the taskbar on the left
                            // becomes 1919x1040 at (1,0).
                            workingArea = new Rectangle(new Point(screen.WorkingArea.X + 1,
                                screen.WorkingArea.Y), new Size(screen.WorkingArea.Width - 1,
                                screen.WorkingArea.Height));
                            break;
                        case Taskbar.TaskbarPosition.Top:
                            workingArea = new Rectangle(new Point(screen.WorkingArea.X,
                                screen.WorkingArea.Y + 1), new Size(screen.WorkingArea.Width,
                                screen.WorkingArea.Height - 1));
                            break;
                        case Taskbar.TaskbarPosition.Right:
                            // For the right and bottom edges the location stays the same and only
                            // the width or height shrinks by one.
                            workingArea = new Rectangle(screen.WorkingArea.Location,
                                new Size(screen.WorkingArea.Width - 1,
                                screen.WorkingArea.Height));
                            break;
                        case Taskbar.TaskbarPosition.Bottom:
                            workingArea = new Rectangle(screen.WorkingArea.Location,
                                new Size(screen.WorkingArea.Width,
                                screen.WorkingArea.Height - 1));
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    workingArea = screen.WorkingArea;
                }
            }
            else
            {
                // The taskbar is either not autohided or not located on the screen we are checking
                workingArea = screen.WorkingArea;
            }
            return workingArea;
        }
    }
}
