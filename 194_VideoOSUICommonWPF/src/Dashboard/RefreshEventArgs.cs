/*
 * Event data that names the UpdateCategory a refresh concerns; it is set only at construction.
 */
using System;

namespace VideoOS.UI.Common.WPF.Dashboard
{
    public class RefreshEventArgs : EventArgs
    {
        public UpdateCategory Category { get; private set; }

        public RefreshEventArgs(UpdateCategory category)
        {
            Category = category;
        }
    }
}
