/*
 * Data holder for ISmartSearchStatus pairing a DateTime with a SmartSearchStatusType value.
 */
using System;
using VideoOS.Shared.ServerAPI.Interface;

namespace VideoOS.Shared.ServerAPI.BusinessData
{
    public class SmartSearchStatus : ISmartSearchStatus
    {
        public DateTime CurrentSearchTime { get; set; }
        public SmartSearchStatusType Status { get; set; }
    }
}
