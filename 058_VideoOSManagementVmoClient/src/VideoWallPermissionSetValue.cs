/*
 * Video wall permission values 0–5, ending with Playback at 5.
 */
namespace VideoOS.Management.VmoClient
{
    public enum VideoWallPermissionSetValue
    {
        Read = 0,
        Edit = 1,
        Delete = 2,
        Operate = 3,
        AdministrateSecurity = 4,
        Playback = 5
    }
}
