/*
 * Orders menu items by header text using the current culture's string comparison. Any pair where a
 * header is not a string compares as equal.
 */
using System.Windows.Controls;
using System.Collections.Generic;

namespace VideoOS.Event.PlatformPlugin.Client.AlarmView
{
    public class MenuItemComparer : IComparer<MenuItem>
    {
        public int Compare(MenuItem x, MenuItem y)
        {
            if (x.Header is string && y.Header is string)
            {
                return ((string)x.Header).CompareTo((string)y.Header);
            }
            return 0;
        }
    }
}
