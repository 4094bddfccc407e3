/*
 * Turns configuration-item text into LPR contract objects: custom field definitions, plate infos
 * and plates from separated lists, and triggered-event FQIDs resolved with the request context.
 */
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.Platform;

namespace VideoOS.Management.Server.ConfigurationApi.BusinessObjects.LprMatchList.Builders
{
    internal interface ILicensePlateItemsBuilder
    {
       LicensePlatePropertyDefinition[] BuildCustomFields(string[] customFields);

       LicensePlateInfo[] BuildLicensePlateInfos(string registrationNumbersInfoSeparatedList);

       LicensePlate[] BuildLicensePlates(string registrationNumbersSeparatedList);

       FQID[] BuildTriggeredEventsIds(IGeminiRequestContext request, string[] triggeredEvents);
    }
}
