namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    /// <summary>
    /// Device firmware upgrade success response model.
    /// </summary>
    public class FirmwareUpgradeSuccessResponseModel : ResponseModel
    {
        /// <summary>
        /// Resulting firmware upgrade version.
        /// </summary>
        public string NewFirmwareVersion { get; set; }
    }
}
