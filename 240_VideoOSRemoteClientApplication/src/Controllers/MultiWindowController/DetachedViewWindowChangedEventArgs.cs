/*
 * Event data for a change to a detached window: it carries that window's info and whether the
 * change is a close, and the constructor rejects a null info through NullCheck before storing it.
 */
using System;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Controllers.MultiWindowController
{
    public class DetachedViewWindowChangedEventArgs : EventArgs
    {
        public DetachedViewWindowChangedEventArgs([NotNull] IDetachedWindowInfo detachedWindowInfo, bool closing)
        {
            detachedWindowInfo.NullCheck();

            DetachedWindowInfo = detachedWindowInfo;
            Closing = closing;
        }

        public IDetachedWindowInfo DetachedWindowInfo { get; }

        public bool Closing { get; private set; }
    }
}
