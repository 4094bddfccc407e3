/*
 * Bundles a live/playback toggle view model with the WPF view bound to it for one tab workroom,
 * building both in the constructor and exposing the view through WpfControl. Initialize, Close and
 * Dispose each ask a LifetimeStateHelper to move to the matching state and forward the call to the
 * view model only when Goto returns true. The panel holds no other state, and its availability
 * flag is read straight from the view model.
 */
using System;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.UI.Content.LivePlayback
{
    public class LivePlaybackPanel : ILifetimeControl
    {
        private readonly LivePlaybackPanelViewModel       _livePlaybackPanelViewModel;
        private readonly LivePlaybackPanelView            _livePlaybackPanelView;
        private          LifetimeStateHelper              _lifetimeStateHelper;

        internal         LivePlaybackPanelView            WpfControl => _livePlaybackPanelView;

        public LivePlaybackPanel([NotNull] ITabWorkroom workroom)
        {
            workroom.NullCheck(nameof(workroom));

            _lifetimeStateHelper = new LifetimeStateHelper(this);
            _livePlaybackPanelViewModel = new LivePlaybackPanelViewModel(workroom);
            // The view stores this view model as its DataContext, so the view model must exist
            // before the view is built.
            _livePlaybackPanelView = new LivePlaybackPanelView(_livePlaybackPanelViewModel);
        }

        public LifetimeState LifetimeState => _lifetimeStateHelper.LifetimeState;

        public bool IsLiveAndPlaybackTabAvailable => _livePlaybackPanelViewModel.IsLiveAndPlaybackTabAvailable;

        public bool IsDisposed => _lifetimeStateHelper.LifetimeState == LifetimeState.Disposed;

        public bool Initialize()
        {
            // A rejected transition returns false and leaves the view model uninitialized.
            if (!_lifetimeStateHelper.Goto(LifetimeState.Initialized))
            {
                return false;
            }

            _livePlaybackPanelViewModel.Initialize();

            return true;
        }

        public void Close()
        {
            if (!_lifetimeStateHelper.Goto(LifetimeState.Closed))
            {
                return;
            }

            _livePlaybackPanelViewModel.Close();
        }

        protected virtual void Dispose(bool disposing)
        {
            // The view model is disposed only for an explicit dispose call whose transition to
            // Disposed succeeds.
            if (disposing && _lifetimeStateHelper.Goto(LifetimeState.Disposed))
            {
                _livePlaybackPanelViewModel.Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
