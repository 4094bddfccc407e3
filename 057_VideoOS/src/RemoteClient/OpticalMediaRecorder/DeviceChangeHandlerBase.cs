using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace VideoOS.RemoteClient.OpticalMediaRecorder
{
    /// <summary>
    /// Device change notification handler that should be inherited to
    /// provide notifications to a client app.
    /// </summary>
    public class DeviceChangeHandlerBase
    {
        /// <summary>
        /// Examines the supplied system message and returns a populated <see
        /// cref="DeviceChangedInfo"/> record if it is a recognized device change
        /// message.  Otherwise, returns <c>null</c>.
        /// </summary>
        /// <param name="msg">
        /// The identifier of the message.
        /// </param>
        /// <param name="LParam">
        /// First message parameter.
        /// </param>
        /// <param name="WParam">
        /// Second message parameter.
        /// </param>
        public virtual DeviceChangedInfo FilterMessage(int msg, IntPtr LParam, IntPtr WParam)
        {
            // For documentation on system messages,
            // see https://learn.microsoft.com/en-us/windows/win32/gdi/volume-management-system-messages?redirectedfrom=MSDN
            DeviceChangedInfo deviceChangedInfo = null;
            // Only WM_DEVICECHANGE messages are examined; every other message code falls through
            // and the method returns null.
            const uint dbt_Dev_Change = 0x0219; // device change system message code

            if ((uint)msg == dbt_Dev_Change)
            {
                // WParam carries the event type. Event types other than these three are ignored
                // and also yield null.
                const int dbt_Dev_Arrival = 0x8000; // like DBT_DEVICEARRIVAL
                const int dbt_Dev_Removal = 0x8004; // like DBT_DEVICEREMOVECOMPLETE
                const int dbt_Dev_Changed = 0x0007; // like DBT_DEVNODES_CHANGED

                if ((int)WParam == dbt_Dev_Arrival)
                {
                    // Arrival and removal both carry a DEV_BROADCAST_VOLUME-compatible header in
                    // LParam, so both go through the same builder with only the state differing.
                    deviceChangedInfo = BuildDeviceChangedInfo(LParam, StateChangeType.Inserted);
                }
                else if ((int)WParam == dbt_Dev_Removal)
                {
                    deviceChangedInfo = BuildDeviceChangedInfo(LParam, StateChangeType.Removed);
                }
                else if ((int)WParam == dbt_Dev_Changed)
                {
                    // Cannot get hardware device info for this type of
                    // notification, but it does give us one bit of useful info.
                    deviceChangedInfo = new DeviceChangedInfo
                    {
                        DeviceType = DeviceType.DeviceNode,
                        StateChange = StateChangeType.Unknown,
                        DriveLetter = "" // cannot get this info for this type of notification
                    };
                }
            }
            // Null means the message was not a device change of interest; callers must test for it
            // before use.
            return deviceChangedInfo;
        }

        /// <summary>
        /// Turns a <see cref="DEV_BROADCAST_VOLUME"/> structure (passed in as LParam of
        /// the device change message) into a <see cref="DeviceChangedInfo"/> record.
        /// </summary>
        /// <param name="LParam">
        /// <para>
        /// Optional pointer to a block of data with additional information.
        /// </para>
        /// The usage depends on whether <i>wParam</i> message parameter specifies the
        /// <c>DBT_DEVICEARRIVAL</c> or <c>DBT_DEVICEREMOVECOMPLETE</c> event, and
        /// whether this parameter is used.
        /// </param>
        /// <param name="stateChange">
        /// The state change type that matches the <c>wParam</c> parameter in the device
        /// change message
        /// </param>
        protected virtual DeviceChangedInfo BuildDeviceChangedInfo(IntPtr LParam, 
            StateChangeType stateChange)
        {
            // DBT_DEVTYP_VOLUME marks a logical volume header; other device types leave
            // DriveLetter and DeviceType at their defaults.
            const int DBT_DEVTYP_VOLUME = 2;
            // DBTF_MEDIA means the media itself changed (such as a disc inserted or ejected), not
            // the drive hardware.
            const int DBTF_MEDIA = 1;

            var diskArrivalInfo = new DeviceChangedInfo
            {
                StateChange = stateChange
            };

            // Marshal data from the unmanaged block pointed to by
            // LParam to a managed DEV_BROADCAST_VOLUME structure.
            DEV_BROADCAST_VOLUME vol = (DEV_BROADCAST_VOLUME)Marshal.PtrToStructure(
                LParam, typeof(DEV_BROADCAST_VOLUME));

            // The header is read as a volume structure before the type is checked, so LParam must
            // point to a readable block at least that large.
            if (vol.dbcv_devicetype == DBT_DEVTYP_VOLUME)
            {
                // The letter is set for any volume, but DeviceType becomes Media only when the
                // media flag matches.
                diskArrivalInfo.DriveLetter = ConvertMaskToDriveLetter(vol.dbcv_unitmask);

                // Removable disk drive, which is what we care about:
                if (vol.dbcv_flags == DBTF_MEDIA)
                {
                    // The flags are compared for equality, so a flags value with other bits set
                    // besides DBTF_MEDIA is not treated as media.
                    diskArrivalInfo.DeviceType = DeviceType.Media;
                }
            }
            return diskArrivalInfo;
        }

        // The unit mask identifies the drive that was added or removed as a
        // bitmask; each set bit is converted to its drive letter.
        protected virtual string ConvertMaskToDriveLetter(int mask)
        {
            const string driveLetterAlphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            string driveLetter = "";
            // Bit 0 maps to A, bit 1 to B and so on; n doubles each pass to test the next bit.
            int n = 1;

            for (int i = 0; i < driveLetterAlphabet.Length; i++)
            {
                if ((mask & n) != 0)
                {
                    // Several set bits concatenate, for example mask 0x14 (bits 2 and 4) gives
                    // "CE".
                    driveLetter += driveLetterAlphabet[i];
                }
                n *= 2;
            }
            // A mask with none of the low 26 bits set yields "?" rather than an empty string.
            if (String.IsNullOrEmpty(driveLetter))
            {
                driveLetter = "?";
            }
            return driveLetter;
        }
    }
}
