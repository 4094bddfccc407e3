/*
 * Internal input-device permission indexes 0–2; NumberOfElements holds their count, 3.
 */
namespace VideoOS.Management.VmoClient
{
    internal enum InputDevicePermissionSetValue
    {
        Read = 0,
        Edit = 1,
        AdministrateSecurity = 2,
        NumberOfElements = 3
    }
}
