using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Plugin.Matrix.resources;
using VideoOS.Utilities.Security;

namespace VideoOS.RemoteClient.Plugin.Matrix
{
    /// <summary>
    /// Listens on one matrix port for Matrix commands, as the recording server sends them
    /// ("GET /NetMatrixMonitorBegin+0+password+COMMAND+...+NetMatrixMonitorEnd+"), and pushes the
    /// cameras into the matrix windows of its subscribers' views. CONNECTGUIDS and CONNECTGUID show
    /// cameras, DISCONNECT clears the windows. The reply names the command that was carried out
    /// ("NetMatrixMonitorBegin+COMMAND+0+NetMatrixMonitorEnd+"); a wrong password or an unknown
    /// command gets "ERROR" in its place.
    /// </summary>
    internal class MatrixListenManager
    {
        private const string BeginMarker = "NetMatrixMonitorBegin";
        private const string EndMarker = "NetMatrixMonitorEnd";

        private readonly Dictionary<Guid, MatrixViewItem> _subscribers = new Dictionary<Guid, MatrixViewItem>();
        private readonly TcpListener _listener;

        /// <summary>
        /// Starts listening on the port of the subscriber's matrix window 1 (of the workroom's view).
        /// </summary>
        public MatrixListenManager(IWorkroom workroom, Guid subscriberID, MatrixViewItem matrixViewItem)
        {
            Port = matrixViewItem.MatrixPort;
            Add(subscriberID, matrixViewItem);
            try
            {
                _listener = new TcpListener(IPAddress.Any, Port);
                _listener.Start();
                _listener.BeginAcceptTcpClient(AcceptCommand, null);
            }
            catch (SocketException ex)
            {
                Trace.WriteLine(Strings.StartMatrixErrorText + " " + ex.Message);
            }
        }

        public int Port { get; }

        public bool Contains(Guid subscriberID)
        {
            lock (_subscribers)
            {
                return _subscribers.ContainsKey(subscriberID);
            }
        }

        public void Add(Guid subscriberID, MatrixViewItem matrixViewItem)
        {
            lock (_subscribers)
            {
                _subscribers[subscriberID] = matrixViewItem;
            }
        }

        /// <summary>
        /// Removes a subscriber; false when none is left, and the listening can end.
        /// </summary>
        public bool Remove(Guid subscriberID)
        {
            lock (_subscribers)
            {
                _subscribers.Remove(subscriberID);
                return _subscribers.Count > 0;
            }
        }

        public void ListenEnd()
        {
            _listener?.Stop();
        }

        private void AcceptCommand(IAsyncResult asyncResult)
        {
            TcpClient client;
            try
            {
                client = _listener.EndAcceptTcpClient(asyncResult);
                _listener.BeginAcceptTcpClient(AcceptCommand, null);
            }
            catch (ObjectDisposedException)
            {
                // ListenEnd stopped the listener.
                return;
            }
            catch (SocketException)
            {
                return;
            }

            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                try
                {
                    string reply = BeginMarker + "+" + Execute(ReadCommand(stream)) + "+0+" + EndMarker + "+";
                    byte[] data = Encoding.UTF8.GetBytes(reply);
                    stream.Write(data, 0, data.Length);
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(Strings.MatrixCommandErrorMessage + " " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Reads up to the end marker; the sender keeps the connection open for the reply.
        /// </summary>
        private static string ReadCommand(NetworkStream stream)
        {
            var command = new StringBuilder();
            var buffer = new byte[1024];
            int read;
            while (command.ToString().IndexOf(EndMarker, StringComparison.Ordinal) < 0 && (read = stream.Read(buffer, 0, buffer.Length)) > 0)
            {
                command.Append(Encoding.UTF8.GetString(buffer, 0, read));
            }
            return command.ToString();
        }

        /// <summary>
        /// Carries out one command and returns the command word for the reply, or "ERROR".
        /// </summary>
        private string Execute(string command)
        {
            string[] fields = command.Split('+');
            if (fields.Length < 4 || !fields[0].EndsWith(BeginMarker, StringComparison.Ordinal))
                return "ERROR";

            List<MatrixViewItem> windowOneItems;
            lock (_subscribers)
            {
                windowOneItems = _subscribers.Values.Distinct().ToList();
            }
            string password = windowOneItems.Select(item => item.MatrixPassword.DecryptSecureString()).FirstOrDefault();
            if (password == null || fields[2] != password)
                return "ERROR";

            List<Guid> cameraIds = new List<Guid>();
            switch (fields[3])
            {
                case "CONNECTGUIDS":
                    // The count, then that many camera ids.
                    int count;
                    if (fields.Length < 5 || !int.TryParse(fields[4], out count) || fields.Length < 5 + count)
                        return "ERROR";
                    for (int i = 0; i < count; i++)
                    {
                        Guid cameraId;
                        if (!Guid.TryParse(fields[5 + i], out cameraId))
                            return "ERROR";
                        cameraIds.Add(cameraId);
                    }
                    break;
                case "CONNECTGUID":
                    Guid singleCameraId;
                    if (fields.Length < 5 || !Guid.TryParse(fields[4], out singleCameraId))
                        return "ERROR";
                    cameraIds.Add(singleCameraId);
                    break;
                case "DISCONNECT":
                    foreach (MatrixViewItem item in windowOneItems)
                    {
                        MatrixManager.GetMatrixManager().DisconnectAll(item);
                    }
                    return fields[3];
                default:
                    return "ERROR";
            }
            foreach (MatrixViewItem item in windowOneItems)
            {
                MatrixManager.GetMatrixManager().ActivateCameras(cameraIds, item);
            }
            return fields[3];
        }
    }
}
