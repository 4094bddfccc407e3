/*
 * Carries a user's choice to allow an insecure connection and whether to save it.
 */
using System;

namespace VideoOS.Administration.WpfControls.Login
{
    public sealed class AllowInsecureEventArgs : EventArgs
    {
        public bool AllowInsecureConnection { get; set; }

        public bool SaveUserSetting { get; set; }
    }
}
