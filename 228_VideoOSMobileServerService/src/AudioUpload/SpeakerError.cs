/*
 * Carries a speaker error: a device id and its numeric error code.
 */
using System;

namespace VideoOS.Mobile.Server.Service.AudioUpload
{
    public class SpeakerError
    {
        public Guid Id { get; set; }

        public int ErrorCode { get; set; }
    }
}
