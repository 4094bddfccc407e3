/*
 * Wraps a disk usages DTO, which, unlike the single-usage model, is not marked Required.
 */
using VideoOS.Common.Integration.Communication;


namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    public class DatabaseResponseDiskUsagesModel : ResponseModel
    {
        public DatabaseResponseDiskUsagesDto DatabaseResponseDiskUsages { get; set; }
    }
}
