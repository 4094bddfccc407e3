/*
 * Calls the LPR match-list service to add, rename, reconfigure and delete lists by Guid, and to
 * add, delete or clear their license plates. CheckInit is the only member that takes the request
 * context.
 */
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.Platform;

namespace VideoOS.Management.Server.ConfigurationApi.LprClient
{
    internal interface ILPRMatchListClient
    {
        void CheckInit(IGeminiRequestContext requestContext);

        AddLicensePlateListResp AddLicensePlateList(System.Guid listId, string name);

        DeleteLicensePlateListResp DeleteLicensePlateList(System.Guid listId);
       
        LicensePlateList[] GetLicensePlateLists();
        LicensePlateList GetLicensePlateList(System.Guid listId);

        /// <summary>
        /// With the defaults a call passing only listId asks for up to Int32.MaxValue plates from
        /// index 0 with an empty filter.
        /// </summary>
        LicensePlateInfo[] GetLicensePlates(System.Guid listId, string searchFilter = "",
            int maxResult = System.Int32.MaxValue, int startIndex = 0);
       
        ModifyLicensePlateListResp ModifyLicensePlateList(
            System.Guid listId,
            string newName,
            FQID[] triggerEvents,
            LicensePlatePropertyDefinition[] customFields);
        
        AddLicensePlatesResp AddLicensePlates(
            System.Guid listId,
            LicensePlateInfo[] licensePlates);

        DeleteLicensePlatesResp DeleteLicensePlates(
            System.Guid listId,
            LicensePlate[] licensePlates);

        ClearLicensePlatesResp DeleteAllLicensePlates(System.Guid listId);
    }
}
