using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using VideoOS.UI.Common.WPF.Dashboard.Details;

namespace VideoOS.UI.Common.WPF.Dashboard.List
{
    /// <summary>
    /// The details window that has just opened (<see cref="DetailsWindowWrapper.WindowOpened"/>).
    /// </summary>
    public class OpenedWindow : EventArgs
    {
        public OpenedWindow(Window window)
        {
            Window = window;
        }

        public Window Window { get; }
    }

    /// <summary>
    /// Keeps the open dashboard details windows: each is announced through <see cref="WindowOpened"/>
    /// as it opens (the host gives it its theme), and the host refreshes their pages or closes them all.
    /// </summary>
    public static class DetailsWindowWrapper
    {
        private static readonly List<DashboardDetailsWindow> DetailWindows = new List<DashboardDetailsWindow>();

        public static event EventHandler<OpenedWindow> WindowOpened;

        internal static void Add(DashboardDetailsWindow window)
        {
            DetailWindows.Add(window);
            window.Closed += (sender, e) => DetailWindows.Remove(window);
            WindowOpened?.Invoke(null, new OpenedWindow(window));
        }

        public static void RefreshAllDetailWindows()
        {
            foreach (DashboardDetailsWindow window in DetailWindows.Where(w => w.Browser.Source != null))
            {
                window.Browser.Refresh();
            }
        }

        public static void CloseAllDetailWindows()
        {
            foreach (DashboardDetailsWindow window in DetailWindows.ToList())
            {
                window.Close();
            }
        }
    }
}
