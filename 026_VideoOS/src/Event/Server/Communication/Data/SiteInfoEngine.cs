/*
 * Plain data holder for a site engine's name, id, numeric type and address list.
 */
using System;

namespace VideoOS.Event.Server.Communication.Data
{
    public class SiteInfoEngine
    {
        public string Name { get; set; }
        public Guid ID { get; set; }
        public int Type { get; set; }
        public string[] Addresses { get; set; }
    }
}
