/*
 * Data holder for ISequenceEntry with three DateTime properties; no ordering among them is checked
 * here.
 */
using System;
using VideoOS.Shared.ServerAPI.Interface;

namespace VideoOS.Shared.ServerAPI.BusinessData
{
    public class SequenceEntry : ISequenceEntry
    {
        public DateTime TimeBegin { get; set; }
        public DateTime TimeTrigged { get; set; }
        public DateTime TimeEnd { get; set; }
    }
}
