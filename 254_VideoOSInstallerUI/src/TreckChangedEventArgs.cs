using System;

namespace VideoOS.Installer.UI
{
    /// <summary>
    /// The track the user chose on the installation type page.
    /// </summary>
    public class TreckChangedEventArgs : EventArgs
    {
        public TreckChangedEventArgs(string treckKey)
        {
            TreckKey = treckKey;
        }

        public string TreckKey { get; }
    }

    public static class EventHandlers
    {
        public delegate void TreckChangedEventHandler(object sender, TreckChangedEventArgs e);
    }
}
