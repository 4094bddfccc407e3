using System;
using VideoOS.Platform;

namespace VideoOS.LPR.Plugin.PlateLists
{
    /// <summary>
    /// One hit of a plate lookup: the registration number found, and the list that holds it with the
    /// events that the list triggers.
    /// </summary>
    public class LookupLicensePlateResult
    {
        public LookupLicensePlateResult(string registrationNumber, string licensePlateListName, Guid licensePlateListId, FQID[] licensePlateListTriggerEvents)
        {
            RegistrationNumber = registrationNumber;
            LicensePlateListName = licensePlateListName;
            LicensePlateListId = licensePlateListId;
            LicensePlateListTriggerEvents = licensePlateListTriggerEvents;
        }

        public string RegistrationNumber { get; }

        public string LicensePlateListName { get; }

        public Guid LicensePlateListId { get; }

        public FQID[] LicensePlateListTriggerEvents { get; }
    }
}
