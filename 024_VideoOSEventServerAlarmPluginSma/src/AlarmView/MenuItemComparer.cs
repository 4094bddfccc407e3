/*
 * Orders WPF menu items by their header text so that a sort can arrange them alphabetically.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using VideoOS.EventServer.AlarmPlugin.Shared;
using VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    #region "Helper classes"

    public class MenuItemComparer : IComparer<MenuItem>
    {
        public int Compare(MenuItem x, MenuItem y)
        {
            if (x.Header is string && y.Header is string)
            {
                // string.CompareTo uses the current culture, so "apple" sorts before "Banana".
                return ((string)x.Header).CompareTo((string)y.Header);
            }

            // Any pair where either header is not a string counts as equal.
            return 0;
        }
    }

    #endregion "Helper classes"
}
