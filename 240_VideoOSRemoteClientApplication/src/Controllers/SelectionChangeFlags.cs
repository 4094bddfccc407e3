using System;

namespace VideoOS.RemoteClient.Application.Controllers
{
    /// Flags used to designate what has been selected
    [Flags]
    public enum SelectionChangeFlags
    {
        /// <summary>
        /// These are bit flags, so values can be combined. For example, 12 means the view and the
        /// view item both changed.
        /// </summary>
        None = 0,
        WindowSelectionChanged = 1,
        WorkroomSelectionChanged = 2,
        ViewSelectionChanged = 4,
        ViewItemSelectionChanged = 8
    }
}
