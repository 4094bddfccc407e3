/*
 * Serves one accepted TCP client. A dedicated receiver thread reads bytes into a fixed buffer and
 * hands them to a CommandsSeparator, whose MessageEvent passes each decoded entry to InputConsumer
 * together with this channel. Responses come back through OnResponse, and only final ones are
 * written to the stream by the base channel, under a lock. Start must be called after construction
 * to begin reading. When the peer disconnects, a read fails or Stop is called, the socket is
 * closed and CloseEvent is raised once with the channel id.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml.Serialization;
using VideoOS.Mobile.Log;
using VideoOS.Mobile.MetaChannel;
using ChannelTypes = VideoOS.Mobile.Portable.MetaChannel.ChannelTypes;
using IControl = VideoOS.Mobile.Portable.Interfaces.IControl;
using VideoOS.Mobile.Server.Service.MetaChannel.Base;

namespace VideoOS.Mobile.Server.Service.MetaChannel.TCPBinary
{
    public class TcpCommunicationChannel : IControl, IInputResponse, ICommunicationChannel
    {
        #region Private data

        private readonly Thread _thread;

        /// <summary>
        /// The input and output buffers are each 1,024,000 bytes and are reused for the channel's
        /// lifetime.
        /// </summary>
        private readonly ByteBuffer _inputBuffer;
        private readonly CommandsSeparator _commSeparator;
        private readonly byte[] _bytesOut;

        private readonly BaseCommunicatonChannel _baseChannel;
        /// <summary>
        /// Serializes response writes, which share _bytesOut and Stream.
        /// </summary>
        private readonly object _mutex;

        /// <summary>
        /// Both endpoints stay null until the receiver thread starts and reads them from the
        /// socket.
        /// </summary>
        private IPEndPoint _clientEndPoint;
        private IPEndPoint _clientRemotePoint;

        #endregion

        #region Properties

        public string ChannelID { get; private set; }

        public TcpClient Client { get; private set; }

        public NetworkStream Stream { get; private set; }

        #endregion

        #region Constructor

        public TcpCommunicationChannel(string szChannelId, TcpClient tClient)
        {
            // Instantiate the delegate.
            OnResponse = EntryResponce;
            ChannelID = szChannelId;

            Client = tClient;
            _mutex = new object();
            _baseChannel = new BaseCommunicatonChannel();

                
            new XmlSerializer(typeof(CommunicationEntry));

            _commSeparator = new CommandsSeparator(true);
            _commSeparator.MessageEvent += OnNewCommand;
            _inputBuffer = new ByteBuffer(1024000);
            _bytesOut = new byte[1024000];

            // The thread is created here but is only started by Start.
            _thread = new Thread(ReceiverThread) { Name = "TcpCommunicationChannel.ReceiverThread" };
        }

        #endregion

        public delegate void OnClose(string szChannelId);

        public OnClose CloseEvent { get; set; }

        #region ICommunicationChannel Members

        internal IInputConsumer InputConsumer { get; set; }

        /// <summary>
        ///     Start the communication on the channel
        /// </summary>
        public void Start()
        {
            _thread.Start();
        }

        public void Stop()
        {
            // Closing the socket ends the blocked Read in ReceiverThread, so Join can return.
            StopSocket();
            _thread.Join();
        }

        private void StopSocket()
        {
            if (Stream != null)
            {
                Stream.Close();
            }
            if (Client != null)
                Client.Close();
            if (CloseEvent != null)
            {
                CloseEvent(ChannelID);
                // Clearing the delegate stops a second StopSocket call, made by both Stop and the
                // receiver thread's exit, from raising the close event again.
                CloseEvent = null;
            }
        }

        /// Delegate is called when response is available
        ///
        public ComChannelDelegates.OnEntryResponse OnResponse { get; private set; }

        public ICommunicationChannel CreateComChannel(string szChannelId)
        {

            // Only renames the channel and returns the same instance; no new connection is made.
            ChannelID = szChannelId;

            return this;
        }

        public void DestroyCommChannel(string szChannelId)
        {
            // The id argument is ignored; this channel is stopped regardless.
            Stop();
        }

        public ChannelTypes ChannelType
        {
            get { return ChannelTypes.BinaryTcpChannel; }
        }

        public EndPoint ClientEndPoint
        {
            get { return _clientEndPoint; }
        }

        public EndPoint ClientRemotePoint
        {
            get { return _clientRemotePoint; }
        }

        #endregion

        #region IInputResponse Members

        private void EntryResponce(CommunicationEntry tEntry, bool isFinal)
        {
            try
            {
                // Partial responses are dropped; only the final entry is sent, tagged as a
                // Response command.
                if (isFinal)
                {
                    lock (_mutex)
                    {
                        _baseChannel.OnEntryResponse(tEntry, _bytesOut, Stream, null, Command.CommandTypes.Response);
                    }
                }
            }
            catch (Exception error)
            {
                Log.Error("TcpCommunicationChannel.EntryResponce", error.Message);
            }
        }

        #endregion

        #region Private

        private void OnNewCommand(CommunicationEntry tCommEntry)
        {
            // A null InputConsumer or a failure in the consumer is only logged, so the receiver
            // thread keeps reading.
            try
            {
                // Call input request consumer
                InputConsumer.OnNewMessage(tCommEntry, ChannelID, this);
            }
            catch (Exception error)
            {
                Log.Error("TcpCommunicationChannel.OnNewCommand", error.Message);
            }
        }


        public void ReceiverThread()
        {
            try
            {
                Stream = Client.GetStream();
                _clientEndPoint = (IPEndPoint) Client.Client.LocalEndPoint;
                _clientRemotePoint = (IPEndPoint) Client.Client.RemoteEndPoint;
                int read = 0;
                // Each read appends after the data already held (offset plus lenWritten), up to
                // the end of the array; a return of 0 means the peer closed the connection.
                while ((read =
                    Stream.Read(
                        _inputBuffer.data, _inputBuffer.offset + _inputBuffer.lenWritten,
                        _inputBuffer.data.Length - (_inputBuffer.offset + _inputBuffer.lenWritten))) != 0)
                {
                    _inputBuffer.lenWritten += read;

                    _commSeparator.ProcessBuffer(_inputBuffer);
                }
            }
            catch (Exception error)
            {
                Log.Error("CommunicationChannel.ReceiverThread", error.Message);
            }

            // Reached on a normal close and on an error alike, so the socket is released whenever
            // reading ends.
            StopSocket();
        }

        #endregion
    }
}
