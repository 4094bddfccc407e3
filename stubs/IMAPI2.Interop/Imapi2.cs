// Stand-in for the COM interop of Windows' Image Mastering API (IMAPI2 and IMAPI2FS), which is not
// here, with only the members that are called. It answers as IMAPI does on a machine with no
// optical recorder: the disc master lists no recorder, and a recorder asked for by an id fails to
// initialize, as does every disc operation, with a COMException.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace IMAPI2.Interop
{
    [Flags]
    public enum FsiFileSystems
    {
        FsiFileSystemNone = 0,
        FsiFileSystemISO9660 = 1,
        FsiFileSystemJoliet = 2,
        FsiFileSystemUDF = 4,
        FsiFileSystemUnknown = 0x40000000
    }

    public enum FsiItemType
    {
        FsiItemNotFound = 0,
        FsiItemDirectory = 1,
        FsiItemFile = 2
    }

    public enum IMAPI_BURN_VERIFICATION_LEVEL
    {
        IMAPI_BURN_VERIFICATION_NONE = 0,
        IMAPI_BURN_VERIFICATION_QUICK = 1,
        IMAPI_BURN_VERIFICATION_FULL = 2
    }

    public enum IMAPI_FORMAT2_DATA_WRITE_ACTION
    {
        IMAPI_FORMAT2_DATA_WRITE_ACTION_VALIDATING_MEDIA = 0,
        IMAPI_FORMAT2_DATA_WRITE_ACTION_FORMATTING_MEDIA = 1,
        IMAPI_FORMAT2_DATA_WRITE_ACTION_INITIALIZING_HARDWARE = 2,
        IMAPI_FORMAT2_DATA_WRITE_ACTION_CALIBRATING_POWER = 3,
        IMAPI_FORMAT2_DATA_WRITE_ACTION_WRITING_DATA = 4,
        IMAPI_FORMAT2_DATA_WRITE_ACTION_FINALIZATION = 5,
        IMAPI_FORMAT2_DATA_WRITE_ACTION_COMPLETED = 6,
        IMAPI_FORMAT2_DATA_WRITE_ACTION_VERIFYING = 7
    }

    public delegate void DiscFormat2Data_EventHandler([In, MarshalAs(UnmanagedType.IDispatch)] object sender, [In, MarshalAs(UnmanagedType.IDispatch)] object progress);

    /// <summary>The disc master: the unique ids of the optical recorders on the machine.</summary>
    public interface MsftDiscMaster2 : IEnumerable
    {
        int Count { get; }
    }

    public class MsftDiscMaster2Class : MsftDiscMaster2
    {
        private readonly List<string> _recorderIds = new List<string>();

        public int Count => _recorderIds.Count;

        public IEnumerator GetEnumerator() => _recorderIds.GetEnumerator();
    }

    public interface IDiscRecorder2
    {
        void InitializeDiscRecorder(string recorderUniqueId);
        object[] VolumePathNames { get; }
        string VendorId { get; }
        string ProductId { get; }
        void AcquireExclusiveAccess(bool force, string clientName);
        void ReleaseExclusiveAccess();
        void EjectMedia();
    }

    public interface MsftDiscRecorder2 : IDiscRecorder2
    {
    }

    public class MsftDiscRecorder2Class : MsftDiscRecorder2
    {
        /// <summary>IMAPI's answer for a recorder id that names no recorder (E_INVALIDARG).</summary>
        private const int E_INVALIDARG = unchecked((int)0x80070057);

        internal static COMException NoRecorder() => new COMException("No optical recorder is initialized.", E_INVALIDARG);

        public void InitializeDiscRecorder(string recorderUniqueId)
        {
            throw new COMException("No optical recorder has the id " + recorderUniqueId, E_INVALIDARG);
        }

        public object[] VolumePathNames => throw NoRecorder();
        public string VendorId => throw NoRecorder();
        public string ProductId => throw NoRecorder();
        public void AcquireExclusiveAccess(bool force, string clientName) => throw NoRecorder();
        public void ReleaseExclusiveAccess() => throw NoRecorder();
        public void EjectMedia() => throw NoRecorder();
    }

    public interface IBurnVerification
    {
        IMAPI_BURN_VERIFICATION_LEVEL BurnVerificationLevel { get; set; }
    }

    public interface IDiscFormat2DataEventArgs
    {
        IMAPI_FORMAT2_DATA_WRITE_ACTION CurrentAction { get; }
        int StartLba { get; }
        int SectorCount { get; }
        int LastWrittenLba { get; }
    }

    public interface IDiscFormat2Data
    {
        IDiscRecorder2 Recorder { get; set; }
        string ClientName { get; set; }
        bool ForceMediaToBeClosed { get; set; }
        bool MediaHeuristicallyBlank { get; }
        int FreeSectorsOnMedia { get; }
        int TotalSectorsOnMedia { get; }
        object[] MultisessionInterfaces { get; }
        bool IsCurrentMediaSupported(IDiscRecorder2 recorder);
        void Write(IStream data);
        void CancelWrite();
    }

    public interface MsftDiscFormat2Data : IDiscFormat2Data
    {
        event DiscFormat2Data_EventHandler Update;
    }

    /// <summary>The data disc format: every disc operation needs a recorder, and none is here.</summary>
    public class MsftDiscFormat2DataClass : MsftDiscFormat2Data, IBurnVerification
    {
        /// <summary>
        /// Nothing here ever raises Update, because Write always throws. IMAPI raises it again and
        /// again with progress arguments while a write runs.
        /// </summary>
        public event DiscFormat2Data_EventHandler Update;

        public IDiscRecorder2 Recorder { get; set; }
        public string ClientName { get; set; }
        public bool ForceMediaToBeClosed { get; set; }
        public IMAPI_BURN_VERIFICATION_LEVEL BurnVerificationLevel { get; set; }
        public bool MediaHeuristicallyBlank => throw MsftDiscRecorder2Class.NoRecorder();
        public int FreeSectorsOnMedia => throw MsftDiscRecorder2Class.NoRecorder();
        public int TotalSectorsOnMedia => throw MsftDiscRecorder2Class.NoRecorder();
        public object[] MultisessionInterfaces => throw MsftDiscRecorder2Class.NoRecorder();
        public bool IsCurrentMediaSupported(IDiscRecorder2 recorder) => throw MsftDiscRecorder2Class.NoRecorder();
        public void Write(IStream data) => throw MsftDiscRecorder2Class.NoRecorder();
        /// <summary>
        /// CancelWrite here only drops every handler attached to Update. IMAPI's CancelWrite asks a
        /// running Write to stop and leaves event subscriptions as they are.
        /// </summary>
        public void CancelWrite() => Update = null;
    }

    public interface IFsiItem
    {
    }

    public interface IFsiDirectoryItem : IFsiItem
    {
        void Add(IFsiItem item);
        void Remove(string path);
    }

    public interface IFsiFileItem : IFsiItem
    {
        IStream Data { get; set; }
    }

    public interface IFileSystemImageResult
    {
        IStream ImageStream { get; }
    }

    public interface MsftFileSystemImage
    {
        FsiFileSystems FileSystemsToCreate { get; set; }
        string VolumeName { get; set; }
        object[] MultisessionInterfaces { get; set; }
        object[] UDFRevisionsSupported { get; }
        int UDFRevision { get; set; }
        IFsiDirectoryItem Root { get; }
        void ChooseImageDefaults(IDiscRecorder2 recorder);
        FsiFileSystems IdentifyFileSystemsOnDisc(IDiscRecorder2 recorder);
        FsiFileSystems ImportFileSystem();
        IFsiDirectoryItem CreateDirectoryItem(string name);
        IFsiFileItem CreateFileItem(string name);
        FsiItemType Exists(string fullPath);
        IFileSystemImageResult CreateResultImage();
    }

    /// <summary>The file system image: it is built from a recorder's media, and none is here.</summary>
    public class MsftFileSystemImageClass : MsftFileSystemImage
    {
        public FsiFileSystems FileSystemsToCreate { get; set; }
        public string VolumeName { get; set; }
        public object[] MultisessionInterfaces { get; set; }
        public object[] UDFRevisionsSupported => throw MsftDiscRecorder2Class.NoRecorder();
        public int UDFRevision { get; set; }
        public IFsiDirectoryItem Root => throw MsftDiscRecorder2Class.NoRecorder();
        public void ChooseImageDefaults(IDiscRecorder2 recorder) => throw MsftDiscRecorder2Class.NoRecorder();
        public FsiFileSystems IdentifyFileSystemsOnDisc(IDiscRecorder2 recorder) => throw MsftDiscRecorder2Class.NoRecorder();
        public FsiFileSystems ImportFileSystem() => throw MsftDiscRecorder2Class.NoRecorder();
        public IFsiDirectoryItem CreateDirectoryItem(string name) => throw MsftDiscRecorder2Class.NoRecorder();
        public IFsiFileItem CreateFileItem(string name) => throw MsftDiscRecorder2Class.NoRecorder();
        public FsiItemType Exists(string fullPath) => throw MsftDiscRecorder2Class.NoRecorder();
        public IFileSystemImageResult CreateResultImage() => throw MsftDiscRecorder2Class.NoRecorder();
    }
}
