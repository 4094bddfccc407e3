/*
 * Feed for an IO device: the device id plus a replaceable IOData holding the last IO state and
 * whether it has changed.
 */
using VideoOS.Common.Integration.Drivers;

namespace VideoOS.Recorder.WebServer
{
    class IOFeedData : FeedData
    {
        public IOData Data = new IOData();
        /// <param name="ID">ID of driver device</param>
        public IOFeedData(System.Guid ID)
            : base(ID)
        {
        }

        internal class IOData
        {
            public IOState IOState { get; set; }
            public bool StateChanged { get; set; }
        }
    }
}
