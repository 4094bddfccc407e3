/*
 * Reads, replaces and deletes named custom properties on an object by its id; DeviceExists and
 * GetDeviceType let callers check a device id and get its type.
 */
namespace VideoOS.Management.Server.ConfigurationApi
{
    internal interface ICustomPropertiesRepository
    {
        CustomProperty[] GetCustomProperties(
            IGeminiRequestContext requestContext,
            string objectId);

        void UpdateCustomProperties(
            IGeminiRequestContext requestContext,
            string objectId,
            CustomProperty[] customPropertyArray);

        void DeleteCustomProperty(
            IGeminiRequestContext requestContext,
            string objectId,
            string name);

        bool DeviceExists(
            IGeminiRequestContext requestContext,
            string deviceId);

        string GetDeviceType(
            IGeminiRequestContext requestContext,
            string deviceId);
    }
}
