/*
 * Creates Windows' directory object picker through COM by its class ID, describes two search
 * scopes in an unmanaged buffer, initializes the picker and shows it modally under the owner
 * window. The data object that comes back is read in the picker's registered selection-list
 * clipboard format. Every string is copied into a DirectoryObject before the storage medium is
 * unlocked and released. The scope buffer and the COM object are freed in finally blocks whether
 * or not the dialog succeeds.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Calbevia.Patch.Bootstrapper.NET8.Services;

/// <summary>A user that the picker returned; ADPath reads like "WinNT://DOMAIN/user".</summary>
public sealed record DirectoryObject(string Name, string ADPath, string ClassName, string Upn);

/// <summary>
/// Windows' directory object picker (IDsObjectPicker), showing the users of the joined domain and
/// of this computer.
/// </summary>
public static class DirectorySearchPickerService
{
    private const uint DSOP_SCOPE_TYPE_TARGET_COMPUTER = 0x1;
    private const uint DSOP_SCOPE_TYPE_UPLEVEL_JOINED_DOMAIN = 0x2;
    private const uint DSOP_SCOPE_TYPE_DOWNLEVEL_JOINED_DOMAIN = 0x4;
    private const uint DSOP_SCOPE_FLAG_STARTING_SCOPE = 0x1;
    private const uint DSOP_FILTER_USERS = 0x2;
    private const uint DSOP_DOWNLEVEL_FILTER_USERS = 0x80000001;
    /// <summary>
    /// Registered by name at read time to get the clipboard format's ID.
    /// </summary>
    private const string SelectionListFormat = "CFSTR_DSOP_DS_SELECTION_LIST";

    /// <summary>
    /// The field order and types must match the native structure exactly, because the picker reads
    /// the marshalled bytes; cbSize is filled with the marshalled size.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    private struct DSOP_SCOPE_INIT_INFO
    {
        public uint cbSize;
        public uint flType;
        public uint flScope;
        public uint flBothModes;
        public uint flMixedModeOnly;
        public uint flNativeModeOnly;
        public uint flDownlevel;
        public string pwzDcName;
        public string pwzADsPath;
        public int hr;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    private struct DSOP_INIT_INFO
    {
        public uint cbSize;
        public string pwzTargetComputer;
        public uint cDsScopeInfos;
        /// <summary>
        /// Points at the contiguous scope array built in ShowUserObjectPicker.
        /// </summary>
        public IntPtr aDsScopeInfos;
        public uint flOptions;
        public uint cAttributesToFetch;
        public IntPtr apwzAttributeNames;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    private struct DS_SELECTION
    {
        /// <summary>
        /// Pointers rather than strings because the text lives in the picker's storage medium and
        /// is copied out with PtrToStringUni.
        /// </summary>
        public IntPtr pwzName;
        public IntPtr pwzADsPath;
        public IntPtr pwzClass;
        public IntPtr pwzUPN;
        public IntPtr pvarFetchedAttributes;
        public uint flScopeType;
    }

    /// <summary>
    /// The method order must match the native vtable. Initialize throws a COMException on a failing
    /// HRESULT, while InvokeDialog returns its HRESULT because of PreserveSig.
    /// </summary>
    [ComImport, Guid("0c87e64e-3b7a-11d2-b9e0-00c04fd8dbf7"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    private interface IDsObjectPicker
    {
        void Initialize(ref DSOP_INIT_INFO pInitInfo);

        [PreserveSig]
        int InvokeDialog(IntPtr hwndParent, out IDataObject lpDataObject);
    }

    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    private static extern uint RegisterClipboardFormat(string lpszFormat);

    [DllImport("kernel32.dll")]
    private static extern IntPtr GlobalLock(IntPtr hMem);

    [DllImport("kernel32.dll")]
    private static extern bool GlobalUnlock(IntPtr hMem);

    [DllImport("ole32.dll")]
    private static extern void ReleaseStgMedium(ref STGMEDIUM pmedium);

    /// <summary>The users picked; empty when the dialog is cancelled.</summary>
    public static DirectoryObject[] ShowUserObjectPicker(IntPtr ownerHandle)
    {
        // throwOnError is true, so a picker that cannot be found fails here, before the try block,
        // with nothing yet to free.
        var picker = (IDsObjectPicker)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("17d6ccd8-3b7b-11d2-b9e0-00c04fd8dbf7"), true));
        // The first scope searches the joined domain, both kinds, as the starting scope with users
        // as the only filter; the second covers the local computer with the downlevel user filter
        // only.
        var scopes = new[]
        {
            new DSOP_SCOPE_INIT_INFO { flType = DSOP_SCOPE_TYPE_UPLEVEL_JOINED_DOMAIN | DSOP_SCOPE_TYPE_DOWNLEVEL_JOINED_DOMAIN, flScope = DSOP_SCOPE_FLAG_STARTING_SCOPE, flBothModes = DSOP_FILTER_USERS, flDownlevel = DSOP_DOWNLEVEL_FILTER_USERS },
            new DSOP_SCOPE_INIT_INFO { flType = DSOP_SCOPE_TYPE_TARGET_COMPUTER, flDownlevel = DSOP_DOWNLEVEL_FILTER_USERS }
        };
        var scopeSize = Marshal.SizeOf<DSOP_SCOPE_INIT_INFO>();
        // One block holds both scopes and stays allocated until the dialog has ended.
        var scopeBuffer = Marshal.AllocHGlobal(scopeSize * scopes.Length);
        try
        {
            for (var i = 0; i < scopes.Length; i++)
            {
                // On 64-bit the marshalled size is 56: seven 4-byte fields, 4 bytes of padding,
                // two 8-byte pointers, hr and 4 more bytes of padding; on 32-bit it is 40. Scope i
                // starts at i times that size.
                scopes[i].cbSize = (uint)scopeSize;
                Marshal.StructureToPtr(scopes[i], scopeBuffer + i * scopeSize, false);
            }
            var init = new DSOP_INIT_INFO { cbSize = (uint)Marshal.SizeOf<DSOP_INIT_INFO>(), cDsScopeInfos = (uint)scopes.Length, aDsScopeInfos = scopeBuffer };
            picker.Initialize(ref init);
            // Any nonzero result, or no data object, gives an empty array rather than an
            // exception.
            if (picker.InvokeDialog(ownerHandle, out var data) != 0 || data is null)
            {
                return Array.Empty<DirectoryObject>();
            }
            return ReadSelection(data);
        }
        finally
        {
            Marshal.FreeHGlobal(scopeBuffer);
            // Runs even when ReadSelection throws, so the picker is always released.
            Marshal.ReleaseComObject(picker);
        }
    }

    private static DirectoryObject[] ReadSelection(IDataObject data)
    {
        // The uint ID is cast to short, which keeps its low 16 bits as FORMATETC expects.
        var format = new FORMATETC { cfFormat = (short)RegisterClipboardFormat(SelectionListFormat), dwAspect = DVASPECT.DVASPECT_CONTENT, lindex = -1, tymed = TYMED.TYMED_HGLOBAL };
        // This IDataObject's GetData throws a COMException when the format is not available.
        data.GetData(ref format, out var medium);
        // GlobalLock turns the HGLOBAL handle into a readable pointer.
        var list = GlobalLock(medium.unionmember);
        try
        {
            // DS_SELECTION_LIST: the item count, the fetched attribute count, then the items.
            var count = Marshal.ReadInt32(list);
            var items = new DirectoryObject[count];
            for (var i = 0; i < count; i++)
            {
                // The items start after two 4-byte counts, at offset 8; on 64-bit a DS_SELECTION
                // marshals to 48 bytes (five pointers, a uint and padding), so item 2 starts at 8
                // + 96 = 104.
                var selection = Marshal.PtrToStructure<DS_SELECTION>(list + 8 + i * Marshal.SizeOf<DS_SELECTION>());
                items[i] = new DirectoryObject(Marshal.PtrToStringUni(selection.pwzName), Marshal.PtrToStringUni(selection.pwzADsPath),
                    Marshal.PtrToStringUni(selection.pwzClass), Marshal.PtrToStringUni(selection.pwzUPN));
            }
            return items;
        }
        finally
        {
            // The strings were already copied, so unlocking and releasing the medium here leaves
            // no dangling pointers.
            GlobalUnlock(medium.unionmember);
            ReleaseStgMedium(ref medium);
        }
    }
}
