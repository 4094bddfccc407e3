/*
 * Holds a read-only snapshot of one IIS site as plain values, turning the numeric state into a
 * typed SiteState when constructed.
 */
namespace VideoOS.Installer.UI.Framework.IISSetup
{
    /// <summary>
    /// One IIS web site: its id, name, host address, HTTP and HTTPS ports (0 when it has no such
    /// binding) and its state.
    /// </summary>
    public class SiteInfo
    {
        public string Id { get; private set; }
        public string Name { get; private set; }
        public string Address { get; private set; }
        public int HttpPort { get; private set; }
        public int HttpsPort { get; private set; }
        public SiteState State { get; private set; }

        public SiteInfo(string id, string name, string address, int httpPort, int httpsPort, int state)
        {
            Id = id;
            Name = name;
            Address = address;
            HttpPort = httpPort;
            HttpsPort = httpsPort;
            // An unchecked enum cast accepts any int; a value outside 1 to 7 is kept as a number
            // with no named state.
            State = new SiteState((SiteState.STATETYPE)state);
        }

        public override string ToString()
        {
            // Shows only the HTTP port, for example "Site, binding=host:80, state=started".
            return Name + ", binding=" + Address + ":" + HttpPort + ", state=" + State.State;
        }

        public class SiteState
        {
            /// <summary>
            /// Values count up from 1: started is 2, stopped is 4 and continuing is 7.
            /// </summary>
            public enum STATETYPE { starting = 1, started, stopping, stopped, pausing, paused, continuing }

            public STATETYPE State { get; private set; }

            internal SiteState(STATETYPE state)
            {
                State = state;
            }
        }
    }
}
