using System;
using System.Runtime.InteropServices;

namespace VideoOS.Installer.Core.Cab
{
    /// <summary>
    /// Types of the cabinet (FDI) API that the callback delegates hand on.
    /// </summary>
    public static class CabInvoke
    {
        /// <summary>
        /// Why FDICopy calls the notify callback (FDINOTIFICATIONTYPE).
        /// </summary>
        public enum FDINotificationType
        {
            CabinetInfo = 0,
            PartialFile = 1,
            CopyFile = 2,
            CloseFileInfo = 3,
            NextCabinet = 4,
            Enumerate = 5
        }
    }

    /// <summary>
    /// The data of one notify callback (FDINOTIFICATION), marshalled as a pointer to the struct.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class FDINotification
    {
        public int cb;
        public IntPtr psz1;
        public IntPtr psz2;
        public IntPtr psz3;
        public IntPtr pv;
        public IntPtr hf;
        public short date;
        public short time;
        public short attribs;
        public short setID;
        public short iCabinet;
        public short iFolder;
        public int fdie;
    }
}
