using System;
using System.Linq;
using System.Windows.Controls;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Views.Controls.TimelineRuler
{
    /// <summary>
    /// The time ruler above the search results: a row of <see cref="TimelineTick"/> labels. Dispose disposes the ticks,
    /// which lets them go of the time zone manager.
    /// </summary>
    public class TimelineRulerControl : Canvas, IDisposable
    {
        public void Dispose()
        {
            foreach (TimelineTick tick in Children.OfType<TimelineTick>().ToList())
            {
                tick.Dispose();
            }
            Children.Clear();
        }
    }
}
