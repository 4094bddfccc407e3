using System;
using System.Collections.Generic;
using System.Net.Sockets;
using VideoOS.Mobile.TCP;
using VideoOS.Mobile.Log;
using VideoOS.Mobile.MetaChannel;
using IControl = VideoOS.Mobile.Portable.Interfaces.IControl;

namespace VideoOS.Mobile.Server.Service.MetaChannel.TCPBinary
{
    /// <summary>
    /// Binary TCP implementation for operating as a server channel.
    /// </summary>
    internal class TcpMetaChannel : IInputPlugin, IControl
    {
        #region Class Members
        private List<TcpCommunicationChannel> _listCommChannels;
        private TcpListenerExt _tcpListener = null;
        #endregion
        public TcpMetaChannel(string szAddress, int nPortNumber)
        {
            _listCommChannels = new List<TcpCommunicationChannel>();

            _tcpListener = new global::VideoOS.Mobile.TCP.TcpListenerExt(szAddress, nPortNumber);
            _tcpListener.OnNewTcpClient = new global::VideoOS.Mobile.TCP.TcpListenerExt.OnTcpClient(OnNewTcpClient);
        }

        #region Member functions

        /// <summary>
        /// Runs once for each accepted client. A failure is logged, and that client gets no
        /// channel.
        /// </summary>
        public void OnNewTcpClient(TcpClient tNewClient)
        {
            try
            {
                // no unique id at this point.
                var guid_tmp = new Guid();
                //create communication channel object
                var CommChannel = new TcpCommunicationChannel(guid_tmp.ToString(), tNewClient);
                CommChannel.InputConsumer = InputConsumer;

                //subscribe to completion of my processing
                CommChannel.CloseEvent = new TcpCommunicationChannel.OnClose(OnChannelClose);

                //put comm object into array
                lock (_listCommChannels)
                {
                    // The channel is added to the list before it starts, so a close raised by
                    // Start can still find it and remove it.
                    _listCommChannels.Add(CommChannel);
                }

                //start processing for new client
                CommChannel.Start();
            }
            catch (Exception ex)
            {
                VideoOS.Mobile.Log.Log.Error("TcpMetaChannel.OnNewTcpClient", ex.Message);
            }

        }//end OnNewTcpClient

        // OnChannelClose is called by the running thread when it completes, with the comm ID of the 
        // thread that has completed
        public void OnChannelClose(string szChannelId)
        {
            // Only the first channel with a matching ID is removed. break leaves the loop before
            // the list changes under the enumerator.
            lock (_listCommChannels)
            {
                //remove idle channel
                foreach (TcpCommunicationChannel item in _listCommChannels)
                {
                    if (item.ChannelID == szChannelId)
                    {
                        _listCommChannels.Remove(item);
                        break;
                    }
                }
            }

            // The consumer is told about the close even when no channel in the list matched.
            if (InputConsumer != null)
            {
                InputConsumer.OnCommChannelDestruction(szChannelId);
            }
        }//end OnChannelClose

        #endregion Member functions
        #region Base class overrides
        public IInputConsumer InputConsumer { get; set; }

        public void Start()
        {
            // start listening on port number
            _tcpListener.Start();
        }

        /// <summary>
        /// The listener stops first so that no new clients arrive during shutdown. The channels are
        /// copied and the list is cleared under the lock, then the channels are stopped outside the
        /// lock, because a close callback takes the same lock.
        /// </summary>
        public void Stop()
        {
            _tcpListener.Stop();

            // make sure all comm channel connections have been terminated on master side as well.
            TcpCommunicationChannel[] arrCCs = null;
            lock (_listCommChannels)
            {
                arrCCs = new TcpCommunicationChannel[_listCommChannels.Count];
                _listCommChannels.CopyTo(arrCCs, 0);
                _listCommChannels.Clear();
            }

            for (int n = 0; n < arrCCs.Length; n++)
            {
                DenitCommunicationChannel(arrCCs[n]);
            }
        }

        #endregion

        //deinitialize comm channel object
        private void DenitCommunicationChannel(TcpCommunicationChannel CommChannel)
        {
            CommChannel.Stop();
        }//end DenitCommunicationChannel
    }
}
