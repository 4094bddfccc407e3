using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Server.Service.MetaChannel.Helpers
{
    /// <summary>
    /// The banners the server shows its users, and the state id a client compares to learn whether they
    /// changed. No setting in the tree configures a banner (the admin plug-in writes none), so the list
    /// stays empty.
    /// </summary>
    internal class BannerManager
    {
        public static readonly BannerManager Instance = new BannerManager();

        private readonly List<SerializableItem> _banners = new List<SerializableItem>();
        private readonly StateGuid _stateGuid = new StateGuid();

        public Guid BannerChangesStateId => _stateGuid.Id;

        public ErrorCodes GetBanners(string userName, out IList<SerializableItem> banners)
        {
            lock (_banners)
            {
                banners = _banners.ToList();
            }
            return ErrorCodes.NoError;
        }
    }
}
