/*
 * Wraps the DTO of track ids without media on a recorder; the Required attribute makes validation
 * fail when that DTO is null.
 */
using System.ComponentModel.DataAnnotations;
using VideoOS.Common.Integration.Communication;

namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    public class DatabaseResponseTrackIdsWithoutMediaOnRecorderModel : ResponseModel
    {
        [Required]
        public DatabaseResponseTrackIdsWithoutMediaOnRecorderDto DatabaseResponseTrackIdsWithoutMediaOnRecorder { get; set; }
    }
}
