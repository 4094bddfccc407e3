using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using VideoOS.Installer.Logging;

namespace VideoOS.Installer.Common.Utilities
{
    public static class PortHelper
    {
        #region Windows Unamanged Structs
        /// <summary>
        /// Specifies the contents of a MIB_TCPROW_OWNER_PID or MIB_TCP6ROW_OWNER_PID structure.
        /// </summary>
        private struct MIB_TCPROW_EX
        {
            /// <summary>
            /// State of the TCP connection (MIB_TCP_STATE_ESTAB,..)
            /// </summary>
            public TcpState dwState;
            /// <summary>
            /// Local IP Address.
            /// </summary>
            public uint dwLocalAddr;
            /// <summary>
            /// Local Port number.
            /// </summary>
            public int dwLocalPort;
            /// <summary>
            /// Remote address.
            /// </summary>
            public uint dwRemoteAddr;
            /// <summary>
            /// Remote port number.
            /// </summary>
            public int dwRemotePort;
            /// <summary>
            /// The owning process ID.
            /// </summary>
            public int dwProcessId;
        }

        /// <summary>
        /// Specifies the set of TCP tables returned by GetExtendedTcpTable that a function can retrieve from the TCP/IP protocol stack.
        /// </summary>
        private enum TCP_TABLE_CLASS
        {
            /// <summary>
            /// A table containing a list of all the TCP listeners on the system.
            /// </summary>
            TCP_TABLE_BASIC_LISTENER,
            /// <summary>
            /// A table containing a list of all the active TCP connections on the system.
            /// </summary>
            TCP_TABLE_BASIC_CONNECTIONS,
            /// <summary>
            /// A table containing a list of all the active TCP connections on the system and is an an MIB_TCPTABLE structure.
            /// </summary>
            TCP_TABLE_BASIC_ALL,
            /// <summary>
            /// A table containing a list of all the local TCP listeners and the owning process IDs. 
            /// The layout of each row in the table is an MIB_TCPROW_OWNER_PID structure.
            /// </summary>
            TCP_TABLE_OWNER_PID_LISTENER,
            /// <summary>
            /// A table containing a list of all the TCP endpoints (connections) and the owning process IDs. 
            /// The layout of each row in the table is an MIB_TCPROW_OWNER_PID  structure
            /// </summary>
            TCP_TABLE_OWNER_PID_CONNECTIONS,
            /// <summary>
            /// A table containing a list of all the TCP listeners and the owning process IDs.
            /// The layout of each row in the table is an MIB_TCPROW_OWNER_PID  structure.
            /// </summary>
            TCP_TABLE_OWNER_PID_ALL,
            /// <summary>
            /// A table containing a list of all the TCP listeners and the owning process IDs and module information. 
            /// The layout of each row in the table is an MIB_TCPROW_OWNER_MODULE structure and is only available when querying IPv4 connections
            /// (the ulAf member of the GetExtendedTcpTable function is set to AF_INET)
            /// </summary>
            TCP_TABLE_OWNER_MODULE_LISTENER,
            /// <summary>
            /// A table containing a list of all the TCP endpoints (connections) and the owning process IDs and module information. 
            /// The layout of each row in the table is an MIB_TCPROW_OWNER_MODULE structure and is only available when querying IPv4 connections
            /// (the ulAf member of the GetExtendedTcpTable function is set to AF_INET)
            /// </summary>
            TCP_TABLE_OWNER_MODULE_CONNECTIONS,
            /// <summary>
            /// A table containing a list of all the TCP listeners and the owning process IDs and module information. 
            /// The layout of each row in the table is an MIB_TCPROW_OWNER_MODULE structure and is only available when querying IPv4 connections
            /// (the ulAf member of the GetExtendedTcpTable function is set to AF_INET)
            /// </summary>
            TCP_TABLE_OWNER_MODULE_ALL
        }
        #endregion

        #region Help methods
        [DllImport("iphlpapi.dll", SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true)]
        private static extern int GetExtendedTcpTable(IntPtr pTcpTable, ref int dwOutBufLen, bool bOrder,
                                                      int dwFamily, TCP_TABLE_CLASS dwClass, int dwReserved);

        /// <summary>
        /// True for a TCP port number, 1 to 65535.
        /// </summary>
        public static bool IsPortValid(int port)
        {
            return port > 0 && port <= IPEndPoint.MaxPort;
        }

        /// <summary>
        /// True where the text is a whole number that is a TCP port number, 1 to 65535.
        /// </summary>
        public static bool IsPortValid(string port)
        {
            return int.TryParse(port, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out var number) && IsPortValid(number);
        }

        /// <summary>
        /// Returns false when the port is held by an established or listening connection, or by any
        /// TCP listener. processName may still be null if the owning process cannot be found.
        /// </summary>
        public static bool IsPortAvailable(int port, out string processName)
        {
            bool isAvailable = true;
            processName = null;
            IPGlobalProperties ipGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();

            TcpConnectionInformation[] tcpConnInfoArray = ipGlobalProperties.GetActiveTcpConnections();
            foreach (TcpConnectionInformation tcpi in tcpConnInfoArray)
            {
                // Only the local port is compared, so all addresses match, including both IPv4 and
                // IPv6 endpoints.
                if (tcpi.LocalEndPoint.Port == port)
                    if (tcpi.State == TcpState.Established || tcpi.State == TcpState.Listen)
                    {
                        processName = WhoIsUsingPort(port);
                        isAvailable = false;
                        LogManager.Write($"Port {port} is in use");
                        LogManager.Write($"LocalEndPoint: {tcpi.LocalEndPoint} RemoteEndPoint: {tcpi.RemoteEndPoint} State: {tcpi.State}");
                        break;
                    }
            }

            // Listeners are checked separately because GetActiveTcpConnections may not list every
            // listening socket.
            if (isAvailable)
            {
                IPEndPoint[] tcpListenerArray = ipGlobalProperties.GetActiveTcpListeners();
                foreach (IPEndPoint ipe in tcpListenerArray)
                {
                    if (ipe.Port == port)
                    {
                        processName = WhoIsUsingPort(port);
                        isAvailable = false;
                        LogManager.Write($"Port {port} is in use");
                        LogManager.Write($"Address: {ipe.Address}");
                        break;
                    }
                }
            }

            return isAvailable;
        }

        private static string WhoIsUsingPort(int port)
        {
            int processId;
            try
            {
                processId = GetProcessIdTcp(port);
                // -1 means no IPv4 row matched. This can happen when the port is held only over
                // IPv6.
                if (processId == -1)
                {
                    LogManager.Write("Process was NOT found!!!!!! ");
                    return null;
                }
            }
            catch (Win32Exception e)
            {
                LogManager.Write(e);
                return null;
            }

            // GetProcessById throws if the process has exited since the table was read. This
            // method does not catch that.
            Process p = Process.GetProcessById(processId);
            return p.ProcessName;
        }

        #endregion

        #region Private methods

        private static int GetProcessIdTcp(int port)
        {
            int processId = -1;

            IntPtr buffTable = IntPtr.Zero;
            int buffSize = 0;
            int address_family = 2; //for IPv6, change to 23

            // The first call passes a null buffer only to learn the required size through
            // buffSize.
            int ret = GetExtendedTcpTable(buffTable, ref buffSize, true, address_family, TCP_TABLE_CLASS.TCP_TABLE_OWNER_PID_ALL, 0);

            try
            {
                // The table can grow between the two calls, and then the second call fails and is
                // reported as a Win32Exception.
                buffTable = Marshal.AllocHGlobal(buffSize);
                ret = GetExtendedTcpTable(buffTable, ref buffSize, true, address_family, TCP_TABLE_CLASS.TCP_TABLE_OWNER_PID_ALL, 0);

                if (ret == 0)
                {
                    // The buffer starts with a 4-byte row count, followed by that many
                    // MIB_TCPROW_EX rows of six 4-byte fields each.
                    int rowsCount = Marshal.ReadInt32(buffTable);

                    IntPtr rowPtr = new IntPtr(buffTable.ToInt64() + 4); // Moves the pointer (on x86 platform) forward

                    for (int i = 0; i <= rowsCount - 1; i++)
                    {
                        MIB_TCPROW_EX tcpRow = (MIB_TCPROW_EX)Marshal.PtrToStructure(rowPtr, typeof(MIB_TCPROW_EX));
                        byte[] portBytes = BitConverter.GetBytes(tcpRow.dwLocalPort);
                        int localPort = 0;
                        // The port is stored in network byte order in the low two bytes. For
                        // example, port 8080 (0x1F90) is read as bytes 0x1F, 0x90, which gives
                        // 0x1F*256 + 0x90 = 8080.
                        localPort = portBytes[0] * 256 + portBytes[1];

                        // There is no break, so when several rows share the port, the last
                        // matching row's process ID is returned.
                        if (port == localPort)
                        {
                            processId = tcpRow.dwProcessId;
                        }

                        rowPtr = new IntPtr(rowPtr.ToInt64() + Marshal.SizeOf(typeof(MIB_TCPROW_EX)));
                    }
                }
                else
                {
                    throw new Win32Exception(ret);
                }
            }
            catch
            {
                // Any failure inside the block, including marshalling errors, is rethrown as a
                // Win32Exception carrying the last GetExtendedTcpTable result.
                throw new Win32Exception(ret);
            }
            finally
            {
                // FreeHGlobal runs even on the error paths, so the buffer is never leaked.
                Marshal.FreeHGlobal(buffTable);
            }

            return processId;
        }
        #endregion
    }
}
