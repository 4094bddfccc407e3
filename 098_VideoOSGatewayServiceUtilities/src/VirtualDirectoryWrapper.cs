/*
 * Forwards Authorization, VirtualLocation and CommitChanges to the VirtualDirectory given to the
 * constructor. It keeps no state of its own, so every read and write reaches that object.
 */
using VideoOS.Server.Admin.Utilities;

namespace VideoOS.GatewayService.Utilities
{
    public class VirtualDirectoryWrapper : IVirtualDirectoryWrapper
    {
        private VirtualDirectory _internal;


        public AuthorizationTypes Authorization { 
            get
            {
                return this._internal.Authorization;
            }
            set
            {
                this._internal.Authorization = value;
            }
        }

        public string VirtualLocation => _internal.VirtualLocation;

        public VirtualDirectoryWrapper(VirtualDirectory virtualDirectory)
        {
            this._internal = virtualDirectory;
        }

        public void CommitChanges()
        {
            _internal.CommitChanges();
        }
    }
}
