/*
 * Finds the definition XML for a hardware item in two lookups: the driver settings give the
 * definition digest for the hardware id, and that digest keys the stored definition.
 */
namespace VideoOS.Management.Server
{
    internal sealed class HardwareDefinition
    {
        internal static string QueryDefinitonXmlByHardwareId(IGeminiRequestContext requestContext, string hardwareId)
        {
            using (IDriverSettingsComponent driverSettingsComponent = requestContext.CreateDriverSettingsComponent())
            using (IHardwareDefinitionComponent hardwareDefinitionComponent = requestContext.CreateHardwareDefinitionComponent())
            {
                return hardwareDefinitionComponent.QueryDefinition(driverSettingsComponent.QueryHardwareDriverSettingsInfo(hardwareId).DefinitionDigest);
            }
        }
    }
}
