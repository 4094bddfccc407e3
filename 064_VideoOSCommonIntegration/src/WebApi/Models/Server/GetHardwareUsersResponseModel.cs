/*
 * Lists a hardware's users as HardwareUserModel entries; only the hardware id is validated.
 */
using System;

namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    public class GetHardwareUsersResponseModel : ResponseModel
    {
        [RequiredNonemptyGuid]
        public Guid HardwareId { get; set; }
        public HardwareUserModel[] HardwareUsers { get; set; }
    }
}
