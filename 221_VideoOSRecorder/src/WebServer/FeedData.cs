/*
 * Base feed type holding only the device id fixed at construction; IOFeedData and MediaFeedData
 * extend it.
 */
using System;

namespace VideoOS.Recorder.WebServer
{
    class FeedData
    {
        private Guid _ID;
        /// <param name="ID">ID of driver device</param>
        public FeedData(Guid ID)
        {
            _ID = ID;
        }

        public Guid ID
        {
            get { return _ID; }
        }
    }
}
