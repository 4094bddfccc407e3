using System.Runtime.Serialization;

namespace VideoOS.LPR.Common.WCF.DataContracts
{
    /// <summary>
    /// Country Code and its license plate styles 
    /// <remarks>Example: CDN (LicencePlateStyles: CHI, MAN...)</remarks>
    /// </summary>
    [DataContract(Namespace = WebService.Namespace)]
    public class CountryModuleWithLicensePlateStyles : IExtensibleDataObject
    {
        /// <summary>
        /// Country code, as in the keys of Constants.CountryCodeMapping.
        /// </summary>
        [DataMember]
        public string Code { get; set; }

        [DataMember]
        public LicensePlateStyle[] LicensePlateStyles { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
}
}
