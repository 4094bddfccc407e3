using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Runtime.InteropServices;

namespace VideoOS.Installer.UI.Framework.IISSetup
{
    /// <summary>
    /// One TCP connection or listener of the machine: its local and remote end points and the id of
    /// the process that owns it.
    /// </summary>
    public class TCPUDPConnection
    {
        public Protocol Protocol { get; internal set; }
        public IPEndPoint Local { get; internal set; }
        public IPEndPoint Remote { get; internal set; }
        public int PID { get; internal set; }
    }

    /// <summary>
    /// The machine's TCP connections and listeners with their owning processes, as netstat -ano
    /// shows them (IP Helper API, GetExtendedTcpTable).
    /// </summary>
    public class TCPUDPConnections
    {
        private const int AF_INET = 2;
        private const int NO_ERROR = 0;
        private const int ERROR_INSUFFICIENT_BUFFER = 122;

        private readonly List<TCPUDPConnection> _connections = new List<TCPUDPConnection>();

        [DllImport("iphlpapi.dll", SetLastError = true)]
        private static extern int GetExtendedTcpTable(IntPtr pTcpTable, ref int pdwSize, bool bOrder, int ulAf, TCP_TABLE_CLASS tableClass, int reserved);

        [StructLayout(LayoutKind.Sequential)]
        private struct MIB_TCPROW_OWNER_PID
        {
            public uint dwState;
            public uint dwLocalAddr;
            public uint dwLocalPort;
            public uint dwRemoteAddr;
            public uint dwRemotePort;
            public uint dwOwningPid;
        }

        public int Count => _connections.Count;

        public TCPUDPConnection this[int index] => _connections[index];

        /// <summary>
        /// Reads the IPv4 TCP table anew.
        /// </summary>
        public void GetTcpConnections()
        {
            _connections.Clear();
            int size = 0;
            int result = GetExtendedTcpTable(IntPtr.Zero, ref size, true, AF_INET, TCP_TABLE_CLASS.TCP_TABLE_OWNER_PID_ALL, 0);
            if (result != NO_ERROR && result != ERROR_INSUFFICIENT_BUFFER)
            {
                return;
            }
            IntPtr table = Marshal.AllocHGlobal(size);
            try
            {
                if (GetExtendedTcpTable(table, ref size, true, AF_INET, TCP_TABLE_CLASS.TCP_TABLE_OWNER_PID_ALL, 0) != NO_ERROR)
                {
                    return;
                }
                int count = Marshal.ReadInt32(table);
                IntPtr row = table + 4;
                int rowSize = Marshal.SizeOf(typeof(MIB_TCPROW_OWNER_PID));
                for (int i = 0; i < count; i++, row += rowSize)
                {
                    var entry = (MIB_TCPROW_OWNER_PID)Marshal.PtrToStructure(row, typeof(MIB_TCPROW_OWNER_PID));
                    _connections.Add(new TCPUDPConnection
                    {
                        Protocol = Protocol.TCP,
                        Local = new IPEndPoint(entry.dwLocalAddr, ToPort(entry.dwLocalPort)),
                        Remote = new IPEndPoint(entry.dwRemoteAddr, ToPort(entry.dwRemotePort)),
                        PID = (int)entry.dwOwningPid
                    });
                }
            }
            finally
            {
                Marshal.FreeHGlobal(table);
            }
        }

        /// <summary>
        /// The table holds ports in network byte order in the low 16 bits.
        /// </summary>
        private static int ToPort(uint port)
        {
            return (int)(((port & 0xFF) << 8) | ((port >> 8) & 0xFF));
        }
    }

    /// <summary>
    /// Process lookups for the connections' owners; an exited or inaccessible process gives an
    /// empty string.
    /// </summary>
    public static class Utils
    {
        public static string GetProcessNameByPID(int pid)
        {
            try
            {
                return Process.GetProcessById(pid).ProcessName;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        public static string GetProcessMainModuleFileNameByPID(int pid)
        {
            try
            {
                return Process.GetProcessById(pid).MainModule.FileName;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
    }
}
