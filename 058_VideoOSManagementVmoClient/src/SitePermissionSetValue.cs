/*
 * Site permissions declare a single value, Read, at index 0.
 */
namespace VideoOS.Management.VmoClient
{
    public enum SitePermissionSetValue
    {
        Read = 0,
    }
}
