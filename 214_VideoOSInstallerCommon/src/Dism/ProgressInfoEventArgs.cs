/*
 * Carries one DISM progress report: the current step out of the total.
 */
using System;

namespace VideoOS.Installer.Common.Dism
{
    public class ProgressInfoEventArgs: EventArgs
    {
        public uint Current { get; set; }
        public uint Total { get; set; }
    }
}
