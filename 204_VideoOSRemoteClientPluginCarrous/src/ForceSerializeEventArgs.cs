/*
 * Carries a flag asking the handler to mark the view item modified even if no setting changed.
 */
using System;

namespace VideoOS.RemoteClient.Plugin.Carrousel
{
    public class ForceSerializeEventArgs : EventArgs
    {
        public bool ForceSerialize { get; private set; }

        public ForceSerializeEventArgs(bool forceSerialize)
        {
            ForceSerialize = forceSerialize;
        }
    }
}
