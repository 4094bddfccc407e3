using System;
using System.Collections.Generic;
using VideoOS.Platform;
using VideoOS.Mobile.Server.Service.VideoChannel;

namespace VideoOS.Mobile.Server.Service.MetaChannel.Helpers
{
    /// <summary>
    /// The carousels of a session's views (the items of kind CarouselKind), by id, for the video channels
    /// that stream a carousel.
    /// </summary>
    internal class CarouselsManager
    {
        public static readonly Guid CarouselKind = VideoChannelHelper.CarouselKind;

        private readonly Dictionary<Guid, Item> _carousels = new Dictionary<Guid, Item>();

        public void AddRange(IEnumerable<Item> carousels)
        {
            lock (_carousels)
            {
                foreach (var carousel in carousels)
                {
                    _carousels[carousel.FQID.ObjectId] = carousel;
                }
            }
        }
    }
}
