/*
 * Three string-to-string maps for cameras, microphones and speakers, each settable and null until
 * assigned.
 */
using System.Collections.Generic;

namespace VideoOS.RemoteClient.Application.Data.Offline
{
    class ProjectFileDevices
    {
        public IDictionary<string, string> Cameras { get; set; }
        public IDictionary<string, string> Microphones { get; set; }
        public IDictionary<string, string> Speakers { get; set; }
    }
}
