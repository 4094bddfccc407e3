/*
 * Carries verification progress clamped to the range 0.0 to 1.0; for example, 1.3 becomes 1.0 and
 * -0.2 becomes 0.0.
 */
using System;
using System.Linq;

namespace VideoOS.RemoteClient.Application.UI.Offline.SignatureVerification
{
    public class VerificationProgressChangedEventArgs : EventArgs
    {
        public double Progress { get; private set; }

        internal VerificationProgressChangedEventArgs(double progress)
        {
            Progress = Math.Min(progress, 1.0);
            Progress = Math.Max(Progress, 0.0);
        }
    }
}
