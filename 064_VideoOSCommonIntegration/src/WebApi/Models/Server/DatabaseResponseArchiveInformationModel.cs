using System.ComponentModel.DataAnnotations;
using VideoOS.Common.Integration.Communication;

namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    /// <summary>
    /// Required archive information of a recorder's database.
    /// </summary>
    public class DatabaseResponseArchiveInformationModel : ResponseModel
    {
        [Required]
        public DatabaseResponseArchiveInformationDto DatabaseResponseArchiveInformation { get; set; }
    }
}
