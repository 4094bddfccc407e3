using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace VideoOS.SoftwareManager.Core.Cab
{
    /// <summary>
    /// Extracts the cabinet that an installer file carries. The cabinet is found by its "MSCF"
    /// header, at the start of the file or after the installer's own code, and is extracted with
    /// the Windows Setup API (SetupIterateCabinet), which handles every cabinet compression. Where
    /// the Setup API is missing, extraction fails with a CabException.
    /// </summary>
    public class CabHandler
    {
        private const uint SPFILENOTIFY_NEEDNEWCABINET = 0x00000011;
        private const uint SPFILENOTIFY_FILEINCABINET = 0x00000012;
        private const uint SPFILENOTIFY_FILEEXTRACTED = 0x00000013;
        private const uint FILEOP_DOCOPY = 1;
        private const uint FILEOP_SKIP = 2;
        private const uint NO_ERROR = 0;
        private const uint ERROR_FILE_NOT_FOUND = 2;

        private delegate uint FileCallback(IntPtr context, uint notification, IntPtr param1, IntPtr param2);

        [DllImport("setupapi.dll", CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "SetupIterateCabinetW")]
        private static extern bool SetupIterateCabinet(string cabinetFile, uint reserved, FileCallback msgHandler, IntPtr context);

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct FileInCabinetInfo
        {
            public IntPtr NameInCabinet;
            public uint FileSize;
            public uint Win32Error;
            public ushort DosDate;
            public ushort DosTime;
            public ushort DosAttribs;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string FullTargetName;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct FilePaths
        {
            public IntPtr Target;
            public IntPtr Source;
            public uint Win32Error;
            public uint Flags;
        }

        private UpdateProgress _progress;
        private UpdateStatus _status;

        /// <summary>
        /// During an extraction, progress hears the number of files extracted so far out of the
        /// cabinet's count, and status the name of each file as it is extracted.
        /// </summary>
        public void SetProgressCallbacks(UpdateProgress progress, UpdateStatus status)
        {
            _progress = progress;
            _status = status;
        }

        /// <summary>
        /// Extracts every file of a cabinet file into the target directory, keeping the folders
        /// that the cabinet names.
        /// </summary>
        public void ExtractAll(string cabinetFile, string targetDir)
        {
            Extract(cabinetFile, targetDir, null);
        }

        /// <summary>
        /// Extracts only the files below one folder of a cabinet file (such as a language folder
        /// "de-DE") into the target directory, keeping that folder in their paths.
        /// </summary>
        public void ExtractFolder(string cabinetFile, string targetDir, string folder)
        {
            Extract(cabinetFile, targetDir, folder.TrimEnd('\\', '/') + "\\");
        }

        /// <summary>
        /// Extracts every file of the installer's cabinet into the target directory, keeping the
        /// folders that the cabinet names.
        /// </summary>
        public void ExtractInstallerFiles(string installerFile, string targetDir)
        {
            byte[] data = File.ReadAllBytes(installerFile);
            int offset = FindCabinet(data);
            if (offset < 0)
            {
                throw new CabException(string.Format("{0} holds no cabinet", installerFile));
            }

            string cabinetFile = installerFile;
            if (offset > 0)
            {
                int length = Math.Min(BitConverter.ToInt32(data, offset + 8), data.Length - offset);
                cabinetFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".cab");
                using (var stream = File.Create(cabinetFile))
                {
                    stream.Write(data, offset, length);
                }
            }

            try
            {
                Extract(cabinetFile, targetDir, null);
            }
            finally
            {
                if (cabinetFile != installerFile)
                {
                    File.Delete(cabinetFile);
                }
            }
        }

        /// <summary>
        /// The offset of the first cabinet header ("MSCF" and four zero bytes), or -1.
        /// </summary>
        private static int FindCabinet(byte[] data)
        {
            byte[] signature = Encoding.ASCII.GetBytes("MSCF\0\0\0\0");
            for (int i = 0; i + 12 <= data.Length; i++)
            {
                int j = 0;
                while (j < signature.Length && data[i + j] == signature[j])
                {
                    j++;
                }
                if (j == signature.Length)
                {
                    return i;
                }
            }
            return -1;
        }

        private void Extract(string cabinetFile, string targetDir, string folderPrefix)
        {
            uint fileError = NO_ERROR;
            int extracted = 0;
            // The cabinet header (CFHEADER) holds the number of files at offset 28.
            int total = 0;
            if (File.Exists(cabinetFile))
            {
                using (var stream = File.OpenRead(cabinetFile))
                {
                    var header = new byte[30];
                    if (stream.Read(header, 0, header.Length) == header.Length)
                    {
                        total = BitConverter.ToUInt16(header, 28);
                    }
                }
            }
            FileCallback callback = (context, notification, param1, param2) =>
            {
                switch (notification)
                {
                    case SPFILENOTIFY_FILEINCABINET:
                        var info = (FileInCabinetInfo)Marshal.PtrToStructure(param1, typeof(FileInCabinetInfo));
                        string name = Marshal.PtrToStringUni(info.NameInCabinet);
                        if (folderPrefix != null && !name.StartsWith(folderPrefix, StringComparison.OrdinalIgnoreCase))
                        {
                            return FILEOP_SKIP;
                        }
                        _status?.Invoke(name);
                        string target = Path.Combine(targetDir, name);
                        Directory.CreateDirectory(Path.GetDirectoryName(target));
                        info.FullTargetName = target;
                        Marshal.StructureToPtr(info, param1, false);
                        return FILEOP_DOCOPY;
                    case SPFILENOTIFY_FILEEXTRACTED:
                        var paths = (FilePaths)Marshal.PtrToStructure(param1, typeof(FilePaths));
                        fileError = paths.Win32Error;
                        if (fileError == NO_ERROR)
                        {
                            _progress?.Invoke(++extracted, total);
                        }
                        return paths.Win32Error;
                    case SPFILENOTIFY_NEEDNEWCABINET:
                        // Installer cabinets are never split over several files.
                        fileError = ERROR_FILE_NOT_FOUND;
                        return ERROR_FILE_NOT_FOUND;
                    default:
                        return NO_ERROR;
                }
            };

            bool done;
            try
            {
                done = SetupIterateCabinet(cabinetFile, 0, callback, IntPtr.Zero);
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
            {
                throw new CabException("The cabinet API (setupapi.dll) is not available", e);
            }
            GC.KeepAlive(callback);
            if (!done || fileError != NO_ERROR)
            {
                int error = fileError != NO_ERROR ? (int)fileError : Marshal.GetLastWin32Error();
                throw new CabException(string.Format("Extracting {0} failed: {1}", cabinetFile, new Win32Exception(error).Message));
            }
        }
    }
}
