/*
 * Holds the id, name and note of one browsed map plus the server it is attributed to.
 */
using System;
using VideoOS.Platform;

namespace VideoOS.RemoteClient.GisMapData.Browse
{
    public class GisBrowseMap
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string Note { get; set; }

        public ServerId ServerId { get; set; }
    }
}
