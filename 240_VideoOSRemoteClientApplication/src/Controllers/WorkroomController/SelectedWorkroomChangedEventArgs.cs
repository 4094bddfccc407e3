#nullable enable
using System;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.Utilities.Validation;

// ReSharper disable once CheckNamespace
namespace VideoOS.RemoteClient.Application.Controllers.WorkroomController
{
    /// <summary>
    /// Raised after the selected workroom has changed. OldWorkroom is null when no workroom was
    /// selected before; NewWorkroom is never null.
    /// </summary>
    public class SelectedWorkroomChangedEventArgs : EventArgs
    {
        public SelectedWorkroomChangedEventArgs([VideoOS.UI.Common.WPF.Annotations.CanBeNull] IWorkroom? oldWorkroom, [VideoOS.UI.Common.WPF.Annotations.NotNull] IWorkroom newWorkroom)
        {
            newWorkroom.NullCheck(nameof(newWorkroom));
            OldWorkroom = oldWorkroom;
            NewWorkroom = newWorkroom;
        }

        /// <summary> Gets the old workroom, the workroom being deselected </summary>
        [VideoOS.UI.Common.WPF.Annotations.CanBeNull]
        public IWorkroom? OldWorkroom { get; }

        /// <summary> Gets the new workroom, the workroom becoming selected </summary>
        [VideoOS.UI.Common.WPF.Annotations.NotNull]
        public IWorkroom NewWorkroom { get; }
    }
}
