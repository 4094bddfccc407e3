namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;
    using Newtonsoft.Json;
    using VideoOS.Common.Integration.Command;

    /// <summary>
    /// Query device evidence lock size message response model.
    /// </summary>
    public class QueryDeviceEvidenceLockSizesResponseModel : ResponseModel
    {
        /// <summary>
        /// Estimated sizes for locked data per device.
        /// </summary>
        [Required]
        public DeviceEvidenceLockSizeModel[] Sizes { get; set; }

        /// <summary>
        /// Converts from WebApi response.
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        public static QueryDeviceEvidenceLockSizesResponseModel FromResponse(QueryDeviceEvidenceLockSizesResponse response)
        {
            // A null response is rejected at once rather than failing later inside the projection.
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            // The token is not copied from the response, so it stays Guid.Empty and must be set
            // before the model passes RequiredNonemptyGuid validation.
            return new QueryDeviceEvidenceLockSizesResponseModel
            {
                Sizes = response.Sizes.Select(s => new DeviceEvidenceLockSizeModel
                {
                    DeviceId = s.DeviceId,
                    Size = s.Size
                }).ToArray()
            };
        }

        /// <summary>
        /// Convert to VideoOS.Common.Integration.Command.QueryDeviceEvidenceLockSizesResponse
        /// </summary>
        /// <returns></returns>
        public QueryDeviceEvidenceLockSizesResponse ToResponse()
        {
            var response = new QueryDeviceEvidenceLockSizesResponse();
            // Sizes is not null-checked here; a model built without Sizes throws when converted.
            foreach (var s in this.Sizes)
            {
                // Entries are added in array order with duplicates kept, so a device id listed
                // twice appears twice in the command response.
                response.Sizes.Add(new DeviceEvidenceLockSize(s.DeviceId, s.Size));
            }
            return response;
        }
    }

    /// <summary>
    /// Device evidence lock size
    /// </summary>
    public class DeviceEvidenceLockSizeModel
    {
        /// <summary>
        /// The device guid
        /// </summary>
        [RequiredNonemptyGuid]
        public Guid DeviceId { get; set; }

        /// <summary>
        /// The estimated size of locked data
        /// </summary>
        [Required]
        public long Size { get; set; }
    }
}
