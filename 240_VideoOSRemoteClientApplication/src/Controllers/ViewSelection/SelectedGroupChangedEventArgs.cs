/*
 * Event data for a group selection change; the base observer raises it with the newly selected
 * group, which is stored unchecked and exposed read-only.
 */
using System;

using VideoOS.RemoteClient.Application.Data.Configuration;

namespace VideoOS.RemoteClient.Application.Controllers.ViewSelection
{
    /// <summary>
    /// Selected group change event args.
    /// </summary>
    public class SelectedGroupChangedEventArgs : EventArgs
    {
        public SelectedGroupChangedEventArgs(Group group)
        {
            Group = group;
        }

        public Group Group { get; }
    }
}
