/*
 * Switches a matrix view to show the given devices by sending a text command over TCP to the
 * address and port stored for that matrix view. Connection details are read from configuration by
 * matrix id. A request naming all devices is tried first, and if it is not acknowledged, each
 * device is sent on its own. A send counts as acknowledged when the second '+'-separated field of
 * the reply equals the command keyword. Failures other than out-of-memory become a FailResponse
 * plus matrix log entries.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Text;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Logging;
using VideoOS.Common.Integration.Properties;

namespace VideoOS.Server.CommandHandler
{
    internal sealed class SetMatrixViewCommandHandler : ICommandHandler
    {
        private Server _server;

        public SetMatrixViewCommandHandler(Server server)
        {
            _server = server;
        }

        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            SetMatrixViewCommand cmd = command as SetMatrixViewCommand;
            if (cmd == null)
            {
                throw new ArgumentException($@"Command/Command handler type mismatch", nameof(command));
            }

            if (responseSink == null)
            {
                throw new ArgumentNullException(nameof(responseSink));
            }

            try
            {
                // If the id has no matrix view, these defaults of empty strings and port 0 are
                // what reaches the TCP send.
                string matrixName = string.Empty;
                string matrixAddress = string.Empty;
                int matrixPort = 0;
                string matrixPassword = string.Empty;

                // The configuration manager is disposed right after the four values are copied,
                // before any network traffic.
                using (ConfigurationManager configurationManager = new ConfigurationManager(new ConfigurationDataSetLoader(_server.Data)))
                {
                    MatrixView matrixView = configurationManager.MatrixViews[cmd.MatrixId];
                    if (matrixView != null)
                    {
                        matrixName = matrixView.Name;
                        matrixAddress = matrixView.Address;
                        matrixPort = matrixView.Port;
                        matrixPassword = matrixView.Password;
                    }
                }

                SetMatrixSmartClient(cmd.DeviceIds, matrixName, matrixAddress, matrixPort, matrixPassword);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                Server.Instance.Logger.LogWarning("Failed to execute SetMatrixView command. Error: {ExceptionMessage}", e.Message);
                ServerLogManager.Instance.AddLogEntry(LogEntryId.MatrixLog, OemResources.Instance.Manager.OemClientName, OemResources.Instance.Manager.MatrixApplicationName);
                responseSink.AddResponse(new FailResponse());
                _server.AuditAndSystemLogger.SystemLog(Microsoft.Extensions.Logging.LogLevel.Error, LogEntryId.MatrixLog, Guid.Empty, Environment.MachineName, SourceType.Server, () => LogDefinitions.MatrixLog, OemResources.Instance.Manager.OemClientName, OemResources.Instance.Manager.MatrixApplicationName);
            }
        }

        private static void SetMatrixSmartClient(Guid[] deviceIds, string matrixName, string address, int port, string password)
        {
            // If the multi-camera request is not acknowledged, each camera is sent alone as a
            // fallback. If none of the single-camera sends is acknowledged, the command fails.
            if (!SetMatrixSmartClientMultipleCameras(deviceIds, matrixName, address, port, password))
            {
                // Example: with three devices where only the second single send is acknowledged,
                // anySucceeded ends true and nothing is thrown. With an empty device list the loop
                // never runs, so a failed multi-camera send always leads to the exception.
                bool anySucceeded = false;
                foreach (Guid deviceId in deviceIds)
                {
                    if (SetMatrixSmartClientSingleCamera(deviceId, matrixName, address, port, password))
                    {
                        anySucceeded = true;
                    }
                }

                if (!anySucceeded)
                {
                    // Execute catches this exception and turns it into a FailResponse.
                    throw new InvalidOperationException("The matrix did not acknowledge the view change.");
                }
            }
        }

        private static bool SetMatrixSmartClientMultipleCameras(Guid[] deviceIds, string matrixName, string address, int port, string password)
        {
            StringBuilder commandMatrix = new StringBuilder(256);
            commandMatrix.Append("GET /NetMatrixMonitorBegin+0+");
            commandMatrix.Append(password);
            // An empty list, or one holding only Guid.Empty, produces a DISCONNECT request instead
            // of a device list.
            if (deviceIds.Length == 0 || deviceIds.Length == 1 && deviceIds[0] == Guid.Empty)
            {
                commandMatrix.Append("+DISCONNECT+");
            }
            else
            {
                // Example for two devices: the request becomes "GET
                // /NetMatrixMonitorBegin+0+<password>+CONNECTGUIDS+2+<id1>+<id2>+0+1+<name>+NetMatrixMonitorEnd+",
                // with the count written in invariant culture.
                commandMatrix.Append("+CONNECTGUIDS+");
                commandMatrix.Append(deviceIds.Length.ToString(CultureInfo.InvariantCulture));
                commandMatrix.Append("+");
                foreach (Guid deviceId in deviceIds)
                {
                    // Guids are appended in their default hyphenated form.
                    commandMatrix.Append(deviceId);
                    commandMatrix.Append("+");
                }

                commandMatrix.Append("0"); // id=0, smart-client will always request this on new connection
                commandMatrix.Append("+");
                commandMatrix.Append("1"); // protocol level: 1 or 2, 2 supports audio
            }

            commandMatrix.Append("+");
            commandMatrix.Append(matrixName);
            commandMatrix.Append("+NetMatrixMonitorEnd+");

            return SendMatrixCommand(address, port, commandMatrix.ToString());
        }

        private static bool SetMatrixSmartClientSingleCamera(Guid deviceId, string matrixName, string address, int port, string password)
        {
            StringBuilder commandMatrix = new StringBuilder(256);
            commandMatrix.Append("GET /NetMatrixMonitorBegin+0+");
            commandMatrix.Append(password);
            // Same layout as the multi-camera request, but with the singular keyword and no count
            // field.
            commandMatrix.Append("+CONNECTGUID+");
            commandMatrix.Append(deviceId);
            commandMatrix.Append("+");
            commandMatrix.Append("0"); // id=0, smart-client will always request this on new connection
            commandMatrix.Append("+");
            commandMatrix.Append("1"); // protocol level: 1 or 2, 2 supports audio
            commandMatrix.Append("+");
            commandMatrix.Append(matrixName);
            commandMatrix.Append("+NetMatrixMonitorEnd+");

            return SendMatrixCommand(address, port, commandMatrix.ToString());
        }

        private static bool SendMatrixCommand(string address, int port, string command)
        {
            bool success = false;

            // Convert to a byte array:
            byte[] data = Encoding.UTF8.GetBytes(command);

            // Do it:
            TcpClient tcpClient = null;
            try
            {
                // The constructor resolves the host and connects synchronously; a failed
                // connection raises SocketException, which is reported as false.
                tcpClient = new TcpClient(address, port);
                using (NetworkStream stream = tcpClient.GetStream())
                {
                    // Send the message to the connected TcpServer:
                    stream.Write(data, 0, data.Length);
                    stream.Flush();

                    // Receive the TcpServer.response.
                    // Buffer to store the response:
                    StreamReader streamReader = new StreamReader(stream);
                    // ReadToEnd returns only when the matrix closes the connection, so the whole
                    // reply is read before it is checked.
                    string responseData = streamReader.ReadToEnd();

                    string[] responseStrings = responseData.Split('+');
                    // After the begin marker, the 0 and the password, field 3 of the sent command
                    // is its keyword (DISCONNECT, CONNECTGUIDS or CONNECTGUID). A reply of
                    // "x+CONNECTGUID+..." to a single-camera request therefore counts as
                    // acknowledged, while an empty or one-field reply does not.
                    if (responseStrings.Length >= 2 && string.Equals(responseStrings[1], command.Split('+')[3], System.StringComparison.Ordinal))
                    {
                        success = true;
                    }
                }
            }
            catch (SocketException)
            {
                // Only socket errors are turned into false; other exceptions, such as IO errors on
                // the stream, leave this method and end in Execute's catch.
                return false;
            }
            finally
            {
                // The client is also closed on the success path and after the early return in the
                // catch block.
                tcpClient?.Close();
            }

            return success;
        }

        public ICommandHandler Clone()
        {
            return this;
        }
    }
}
