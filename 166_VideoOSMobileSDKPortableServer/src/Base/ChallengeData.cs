/*
 * Holds a challenge string with the UTC time the instance was created, stamped by the constructor.
 */
using System;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    class ChallengeData
    {
        public string Challenge { get; set; }
        public DateTime CreatedUtc { get; set; }

        public ChallengeData()
        {
            CreatedUtc = DateTime.UtcNow;
        }
    }
}
