/*
 * Site description: id, name, and whether it counts as an LPR site.
 */
using System;

namespace VideoOS.LPR.Common.Communication.Info
{
    public class SiteInfo
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public bool IsLPRSite { get; set; }
    }
}
