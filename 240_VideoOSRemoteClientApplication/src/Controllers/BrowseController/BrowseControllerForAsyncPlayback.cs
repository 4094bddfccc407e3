using System;

using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Application.Controllers.BrowseController
{
    /// <summary>
    /// Inherits <see cref="BrowseController"/>.
    /// </summary>
    public class BrowseControllerForAsyncPlayback : BrowseController, IBrowseControllerForAsyncPlayback
    {
        /// <summary>
        /// Fires when browse controller mode is changed.
        /// </summary>
        public event EventHandler BrowseControllerModeChanged;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="workroom"><see cref="IWorkroom"/> connected to this controller.</param>
        internal BrowseControllerForAsyncPlayback([NotNull] IWorkroom workroom) : base(workroom)
        {
        }

        /// <summary>
        /// Both flags start false, so a new controller reports neither live nor playback until
        /// SetBrowseControllerMode is called.
        /// </summary>
        private bool _isLive;

        public override bool IsLive
        {
            get { return _isLive; }
        }

        private bool _isPlayback;

        public override bool IsPlayback
        {
            get { return _isPlayback; }
        }

        internal void SetBrowseControllerMode(bool isLive,bool isPlayback)
        {
            // The event fires only when at least one flag actually changes, so repeating the same
            // mode raises nothing.
            if (_isLive != isLive || _isPlayback != isPlayback)
            {
                // Both flags are stored before the event fires, so handlers always read the new
                // pair together and never a half-updated mode.
                _isLive = isLive;
                _isPlayback = isPlayback;
                FireBrowseControllerModeChanged();
            }
        }

        /// <summary>
        /// Raises the <see cref="BrowseControllerModeChanged"/> event.
        /// </summary>
        private void FireBrowseControllerModeChanged()
        {
            BrowseControllerModeChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
