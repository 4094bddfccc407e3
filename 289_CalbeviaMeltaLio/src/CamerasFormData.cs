/*
 * Carries the fields of a camera or event request, which ServerController fills by deserializing
 * query-string or form bodies, and takes its username and password handling from Credentials.
 */
using System.Collections.Generic;
using Infinias.EAC.RuleAction.Discovery;

namespace Calbevia.MeltaLio
{
    public class CamerasFormData : Credentials
    {
        /// <summary>
        /// Both camera lists start empty, so callers can add to them without a null check.
        /// </summary>
        public CamerasFormData()
        {
            CameraNames = new List<string>();
            CameraFqids = new List<string>();
        }

        /// <summary>
        /// The credentials, device id and camera lists are set here; the port argument is not stored.
        /// </summary>
        public CamerasFormData(string deviceId, int port, string user, string passwd)
            : this()
        {
            DeviceId = deviceId;
            Username = user;
            Password = passwd;
        }

        public string DeviceId { get; set; }

        public List<string> CameraNames { get; set; }

        public List<string> CameraFqids { get; set; }

        /// <summary>
        /// EventFqids has no initializer in either constructor, so it stays null unless the
        /// deserializer sets it.
        /// </summary>
        public List<string> EventFqids { get; set; }

        public bool Recording { get; set; }

        public bool Alarmed { get; set; }

        public int Duration { get; set; }

        public string Overlay { get; set; }

        public int PreAlarm { get; set; }

        public int PostAlarm { get; set; }

        public int Delay { get; set; }

        public string Speed { get; set; }
    }
}
