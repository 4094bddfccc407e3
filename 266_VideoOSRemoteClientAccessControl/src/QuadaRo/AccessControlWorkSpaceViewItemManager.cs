/*
 * Supplies the view item's WPF control; each call to GenerateViewItemWpfUserControl builds a new
 * AccessControlWorkSpaceViewItemUserControl bound to this manager.
 */
using VideoOS.Platform.Client;

namespace VideoOS.RemoteClient.AccessControl.QuadaRo
{
    public class AccessControlWorkSpaceViewItemManager : ViewItemManager
    {
        public AccessControlWorkSpaceViewItemManager() : base("AccessControlWorkSpaceViewItemManager") { }

        /// <inheritdoc/>
        public override ViewItemWpfUserControl GenerateViewItemWpfUserControl()
        {
            return new AccessControlWorkSpaceViewItemUserControl(this);
        }
    }
}
