/*
 * Shows the Windows directory object picker, limited to user accounts, and returns the WinNT paths
 * of the picked users. ShowUserObjectPicker builds one scope description in unmanaged memory,
 * initializes the COM picker with it and runs the dialog. ReadSelection then walks the
 * selection-list block held by the returned data object. The private structs mirror the native
 * layouts field by field, and every unmanaged allocation, lock and COM reference is released in a
 * finally block.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Forms;
using IDataObject = System.Runtime.InteropServices.ComTypes.IDataObject;

namespace VideoOS.Installer.Common.ServiceAccountHelper
{
    /// <summary>
    /// An account picked in the Windows object picker; ADPath is its WinNT path
    /// ("WinNT://DOMAIN/user").
    /// </summary>
    public class AccountInfo
    {
        public string ADPath { get; set; }
    }

    /// <summary>
    /// Shows the Windows object picker (the COM dialog of the directory services) for one user of
    /// this computer or of its domain. Windows only: elsewhere the COM class cannot be created.
    /// </summary>
    public static class ObjectPickerWrapper
    {
        /// <summary>
        /// The S_FALSE HRESULT, a success code that InvokeDialog returns when the user cancels.
        /// </summary>
        private const int SFalse = 1;
        private const uint ScopeTypeTargetComputer = 0x1;
        private const uint ScopeTypeUplevelJoinedDomain = 0x2;
        private const uint ScopeTypeDownlevelJoinedDomain = 0x4;
        private const uint ScopeFlagStartingScope = 0x1;
        private const uint ScopeFlagWantProviderWinNT = 0x2;
        private const uint FilterUsers = 0x2;
        private const uint DownlevelFilterUsers = 0x80000001;
        private const string SelectionListFormat = "CFSTR_DSOP_DS_SELECTION_LIST";

        /// <summary>
        /// The picked account, or null when the user cancels the dialog.
        /// </summary>
        public static AccountInfo[] ShowUserObjectPicker(IntPtr parent)
        {
            // Activator.CreateInstance throws a COMException when the class cannot be created.
            var picker = (IDsObjectPicker)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("17d6ccd8-3b7b-11d2-b9e0-00c04fd8dbf7"), true));
            // The WinNT provider flag makes the picked paths WinNT paths. Users are offered from
            // the computer and from both kinds of joined domain.
            var scope = new DsopScopeInitInfo
            {
                cbSize = (uint)Marshal.SizeOf(typeof(DsopScopeInitInfo)),
                flType = ScopeTypeTargetComputer | ScopeTypeUplevelJoinedDomain | ScopeTypeDownlevelJoinedDomain,
                flScope = ScopeFlagStartingScope | ScopeFlagWantProviderWinNT,
                UplevelBothModes = FilterUsers,
                flDownlevel = DownlevelFilterUsers,
            };
            // DsopInitInfo refers to its scope array by pointer, so the scope is copied to
            // unmanaged memory that must stay alive until the dialog has closed; the finally block
            // frees it.
            IntPtr scopes = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(DsopScopeInitInfo)));
            try
            {
                Marshal.StructureToPtr(scope, scopes, false);
                var init = new DsopInitInfo
                {
                    cbSize = (uint)Marshal.SizeOf(typeof(DsopInitInfo)),
                    cDsScopeInfos = 1,
                    aDsScopeInfos = scopes,
                };
                // ThrowExceptionForHR throws only for failure HRESULTs, so success codes such as
                // S_FALSE pass through.
                Marshal.ThrowExceptionForHR(picker.Initialize(ref init));

                IDataObject selection;
                int hr = picker.InvokeDialog(parent, out selection);
                Marshal.ThrowExceptionForHR(hr);
                // A cancelled dialog returns S_FALSE, and the caller then gets null rather than an
                // empty array.
                if (hr == SFalse || selection == null)
                    return null;
                return ReadSelection(selection);
            }
            finally
            {
                Marshal.FreeHGlobal(scopes);
                Marshal.ReleaseComObject(picker);
            }
        }

        private static AccountInfo[] ReadSelection(IDataObject selection)
        {
            // The selection list is requested by its registered clipboard format name, as one
            // HGLOBAL block that holds the whole content.
            var format = new FORMATETC
            {
                cfFormat = (short)DataFormats.GetFormat(SelectionListFormat).Id,
                dwAspect = DVASPECT.DVASPECT_CONTENT,
                lindex = -1,
                tymed = TYMED.TYMED_HGLOBAL,
            };
            STGMEDIUM medium;
            selection.GetData(ref format, out medium);
            // The block is locked to get its address. It is unlocked in finally before the medium
            // is released, and the release frees it.
            IntPtr list = GlobalLock(medium.unionmember);
            try
            {
                // DS_SELECTION_LIST: the count, the count of fetched attributes, then the
                // DS_SELECTION array.
                int count = Marshal.ReadInt32(list);
                int size = Marshal.SizeOf(typeof(DsSelection));
                // The array starts after cItems and cFetchedAttributes, and OffsetOf accounts for
                // any alignment padding. Each item lies SizeOf(DsSelection) further on, a size
                // that is larger in 64-bit processes, where the pointer fields take 8 bytes.
                long first = list.ToInt64() + Marshal.OffsetOf(typeof(DsSelectionList), nameof(DsSelectionList.aDsSelection)).ToInt64();
                var accounts = new AccountInfo[count];
                for (int i = 0; i < count; i++)
                {
                    var item = (DsSelection)Marshal.PtrToStructure(new IntPtr(first + i * size), typeof(DsSelection));
                    accounts[i] = new AccountInfo { ADPath = Marshal.PtrToStringUni(item.pwzADsPath) };
                }
                // An empty list also comes back as null, so callers see a single result for
                // "nothing picked".
                return accounts.Length == 0 ? null : accounts;
            }
            finally
            {
                GlobalUnlock(medium.unionmember);
                ReleaseStgMedium(ref medium);
            }
        }

        [ComImport, Guid("0c87e64e-3b7a-11d2-b9e0-00c04fd8dbf7"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        private interface IDsObjectPicker
        {
            /// <summary>
            /// PreserveSig keeps the HRESULT as the return value so that S_FALSE can be seen; the
            /// methods must stay in the native interface's order.
            /// </summary>
            [PreserveSig]
            int Initialize(ref DsopInitInfo initInfo);

            [PreserveSig]
            int InvokeDialog(IntPtr parent, out IDataObject selection);
        }

        /// <summary>
        /// Field order and types must match the native structure. pwzTargetComputer is left null
        /// and the attribute fields stay zero, so no attributes are fetched.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct DsopInitInfo
        {
            public uint cbSize;
            public string pwzTargetComputer;
            public uint cDsScopeInfos;
            public IntPtr aDsScopeInfos;
            public uint flOptions;
            public uint cAttributesToFetch;
            public IntPtr apwzAttributeNames;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct DsopScopeInitInfo
        {
            public uint cbSize;
            public uint flType;
            public uint flScope;
            public uint UplevelBothModes;
            public uint UplevelMixedModeOnly;
            public uint UplevelNativeModeOnly;
            public uint flDownlevel;
            public string pwzDcName;
            public string pwzADsPath;
            public int hr;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct DsSelection
        {
            public IntPtr pwzName;
            public IntPtr pwzADsPath;
            public IntPtr pwzClass;
            public IntPtr pwzUPN;
            public IntPtr pvarFetchedAttributes;
            public uint flScopeType;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct DsSelectionList
        {
            public uint cItems;
            public uint cFetchedAttributes;
            /// <summary>
            /// Stands for the first element of the native variable-length array; the other elements
            /// are read past it by address.
            /// </summary>
            public DsSelection aDsSelection;
        }

        [DllImport("kernel32.dll")]
        private static extern IntPtr GlobalLock(IntPtr handle);

        [DllImport("kernel32.dll")]
        private static extern bool GlobalUnlock(IntPtr handle);

        [DllImport("ole32.dll")]
        private static extern void ReleaseStgMedium(ref STGMEDIUM medium);
    }
}
