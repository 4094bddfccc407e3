/*
 * Event argument type that carries no data beyond the event itself.
 */
using System;

namespace VideoOS.RemoteClient.Application.UI.Offline.SignatureVerification
{
    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs()
        {
        }
    }
}
