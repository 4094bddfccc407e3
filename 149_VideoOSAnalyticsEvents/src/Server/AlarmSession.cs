/*
 * Serves one accepted TCP connection on its own thread. It checks that configuration is loaded and
 * that the client address is authorized. It then accumulates bytes until AlarmManager reports a
 * final result or the connection stays idle past the timeout. Each pass hands the whole text
 * received so far to HandleRequest. Results meaning "incomplete" keep the loop reading; any other
 * result is sent back as an HTTP reply. After a pause the socket is shut down and closed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Threading;

using VideoOS.Platform;
using VideoOS.Platform.Messaging;

namespace VideoOS.Analytics.Events.Server
{
    public class AlarmSession
    {
        private ISocket _socket;
        private AlarmManager _alarmManager;
        /// <summary>
        /// Measured in DateTime ticks of 100 ns; the idle window restarts on every receive.
        /// </summary>
        private const int _sessionTimeOut = 50000000; // 5 seconds
        private UTF8Encoding _encoder = new UTF8Encoding();

        public AlarmSession(Socket socket, AlarmManager alarmManager)
        {
            this._socket = new SocketAdapter(socket);
            this._alarmManager = alarmManager;
        }

        public void Start()
        {
            // One thread per connection. Start returns at once, and the thread owns the socket
            // until Run closes it.
            Thread sessionThread = new Thread(new ThreadStart(this.Run));
            sessionThread.Start();
        }

        private void Run()
        {
            long timeout = DateTime.Now.Ticks;
            string data;
            string errorContent = "";
            string traceMsg = "";
            AlarmManager.Result result = AlarmManager.Result.OK;
            byte[] buffer = new byte[100000];
            int alarmDataLength = 0;

            timeout = DateTime.Now.Ticks;
            try
            {
                //If client IP address is in positive list, proccess alarm
                string clientIpAddress = ((IPEndPoint)_socket.RemoteEndPoint).Address.ToString();
                if(_alarmManager.ConfigurationLoaded())
                {
                    if (_alarmManager.IsAuthorized(clientIpAddress))
                    {
                        // The loop ends when the client stays idle for the timeout, disconnects,
                        // or a final result breaks out. A client that sends nothing leaves result
                        // at OK, and no reply is sent for it.
                        while (timeout + _sessionTimeOut > DateTime.Now.Ticks && _socket.Connected)
                        {
                            if (_socket.Available > 0)
                            {
                                timeout = DateTime.Now.Ticks;
                                // Doubles the buffer until the held bytes plus the waiting ones
                                // fit. With 90000 held and 30000 available, 100000 becomes 200000;
                                // CopyTo keeps the earlier bytes at the front.
                                while (alarmDataLength + _socket.Available > buffer.Length)
                                {
                                    byte[] oldBuf = buffer;
                                    buffer = new byte[oldBuf.Length * 2];
                                    oldBuf.CopyTo(buffer, 0);
                                }
                                // Appends the new bytes right after those already held.
                                alarmDataLength += _socket.Receive(buffer, alarmDataLength, buffer.Length - alarmDataLength, SocketFlags.None);
                                // Decodes the whole buffer from the start, so HandleRequest sees
                                // every byte received so far, not just the new chunk.
                                data = _encoder.GetString(buffer, 0, alarmDataLength);
                                result = _alarmManager.HandleRequest(data, clientIpAddress, out errorContent, ref traceMsg);
                                // Incomplete HTTP and XML that does not parse yet keep the loop
                                // waiting for more bytes. Any other result is final and is
                                // answered at once.
                                if (result != AlarmManager.Result.AllNotReceived && result != AlarmManager.Result.XmlFormatError)
                                {
                                    SendReplyMessage(result, errorContent, traceMsg);
                                    break;  // Exit. Process outside loop in order to close the client connection
                                }
                                // Need more data
                            }
                            // Paces polling of Available while waiting for more bytes.
                            Thread.Sleep(50);
                        }
                        // Either we timed out or we got an error
                        if (result == AlarmManager.Result.XmlFormatError || result == AlarmManager.Result.AllNotReceived)
                            SendReplyMessage(result, errorContent, traceMsg);
                    }
                    else
                    {
                        // An unauthorized client gets a 403 without any of its bytes being read.
                        SendReplyMessage(AlarmManager.Result.Unauthorized, errorContent, traceMsg);
                    }
                }
                else 
                {
                    SendReplyMessage(AlarmManager.Result.ConfigurationNotLoaded, errorContent, traceMsg);
                }

                // Wait a few seconds before closing the connection in order to make the client recieve
                // the response
                Thread.Sleep(3000);
                // Shutdown is attempted only on a still-connected socket; Close runs in either
                // case.
                if (_socket.Connected)
                    _socket.Shutdown(SocketShutdown.Both);
                _socket.Close();
            }
            catch (Exception ex)
            {                 
                // Exceptions, for example from socket calls, go to the platform exception handler
                // instead of ending the thread unhandled.
                EnvironmentManager.Instance.ExceptionHandler("AlarmSession", ex);
            }
        }

        private void SendReplyMessage(AlarmManager.Result result, string errorContent, string traceMsg)
        {
            // Logs only when function-call tracing is on; the first Log argument is true for every
            // result other than OK.
            if (EnvironmentManager.Instance.TraceFunctionCalls)
            {
                String logMessage = string.Format("Analytics event received from {0}.{1} Result: {2}.", ((IPEndPoint)_socket.RemoteEndPoint).Address, traceMsg, result);
                if (!string.IsNullOrEmpty(errorContent))
                {
                    logMessage += string.Format(" Error: {0}", errorContent);
                }
                EnvironmentManager.Instance.Log(result != AlarmManager.Result.OK, "Analytics Events", logMessage);
            }

            // No reply is built once the client has disconnected.
            if (_socket.Connected)
            {
                byte[] replyMessage = null;
                // OK, UnknownEventMessage and UnknownDevice answer 200, the last two with a
                // warning body. AllNotReceived and both format errors answer 400. SendingError and
                // ConfigurationNotLoaded answer 500. Unauthorized answers 403 with no body.
                switch (result)
                {

                    case AlarmManager.Result.OK:
                        {
                            string message = string.Format("HTTP/1.1 200 OK\r\nConnection: Close\r\nContent-Length: 0\r\n\r\n");
                            replyMessage = Encoding.UTF8.GetBytes(message);
                        }
                        break;
                    case AlarmManager.Result.UnknownEventMessage:
                        {
                            string content = string.Format("Warning: Event message not known");
                            string header = String.Format("HTTP/1.1 200 OK\r\nContent-Type: text/plain\r\nConnection: Close\r\nContent-Length: {0}\r\n\r\n" + content, Encoding.UTF8.GetByteCount(content));
                            replyMessage = Encoding.UTF8.GetBytes(header);
                        }
                        break;
                    case AlarmManager.Result.UnknownDevice:
                        {
                            string content = string.Format("Warning: Device not known");
                            string header = String.Format("HTTP/1.1 200 OK\r\nContent-Type: text/plain\r\nConnection: Close\r\nContent-Length: {0}\r\n\r\n" + content, Encoding.UTF8.GetByteCount(content));
                            replyMessage = Encoding.UTF8.GetBytes(header);
                        }
                        break;
                    case AlarmManager.Result.AllNotReceived:
                        {
                            string content = string.Format("Error: {0}", "Alarm content not fully received");
                            string header = String.Format("HTTP/1.1 400 Bad Request\r\nContent-Type: text/plain\r\nConnection: Close\r\nContent-Length: {0}\r\n\r\n" + content, Encoding.UTF8.GetByteCount(content));
                            replyMessage = Encoding.UTF8.GetBytes(header);
                        }
                        break;
                    case AlarmManager.Result.AlarmFormatError:
                    case AlarmManager.Result.XmlFormatError:
                        {
                            string content = string.Format("Error: {0}", errorContent);
                            // Content-Length is the UTF-8 byte count of the body, so multibyte
                            // characters in errorContent still give the length in bytes.
                            string header = String.Format("HTTP/1.1 400 Bad Request\r\nContent-Type: text/plain\r\nConnection: Close\r\nContent-Length: {0}\r\n\r\n", Encoding.UTF8.GetByteCount(content)) + content;
                            replyMessage = Encoding.UTF8.GetBytes(header);
                        }
                        break;
                    case AlarmManager.Result.SendingError:
                        {
                            string content = string.Format("Error: {0}", errorContent);
                            string header = String.Format("HTTP/1.1 500 Internal Server Error\r\nContent-Type: text/plain\r\nConnection: Close\r\nContent-Length: {0}\r\n\r\n" + content, Encoding.UTF8.GetByteCount(content));
                            replyMessage = Encoding.UTF8.GetBytes(header);
                        }
                        break;
                    case AlarmManager.Result.ConfigurationNotLoaded:
                        {
                            string content = string.Format("Error: Configration not loaded");
                            string header = String.Format("HTTP/1.1 500 Internal Server Error\r\nContent-Type: text/plain\r\nConnection: Close\r\nContent-Length: {0}\r\n\r\n" + content, Encoding.UTF8.GetByteCount(content));
                            replyMessage = Encoding.UTF8.GetBytes(header);
                        }
                        break;
                    case AlarmManager.Result.Unauthorized:
                        {
                            string message = string.Format("HTTP/1.1 403 Forbidden\r\nConnection: Close\r\nContent-Length: 0\r\n\r\n");
                            replyMessage = Encoding.UTF8.GetBytes(message);
                        }
                        break;                        
                }

                // replyMessage stays null only for a result value that no case handles.
                if (replyMessage != null)
                {
                    try
                    {
                        _socket.Send(replyMessage);
                    }
                    catch (SocketException)
                    {
                        // Client has most likely closed the connection - no need to log an access violation
                    }
                }
            }
        }

    }
}
