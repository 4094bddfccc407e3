/*
 * Internal output permission indexes 0–3; NumberOfElements holds their count, 4.
 */
namespace VideoOS.Management.VmoClient
{
    internal enum OutputDevicePermissionSetValue
    {
        Read = 0,
        Edit = 1,
        Activate = 2,
        AdministrateSecurity = 3,
        NumberOfElements = 4
    }
}
