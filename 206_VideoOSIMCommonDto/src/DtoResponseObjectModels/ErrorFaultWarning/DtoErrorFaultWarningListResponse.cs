using System.Collections.Generic;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.ErrorFaultWarning;
using VideoOS.IM.Common.Dto.DtoResponseObjectModels.Common;

namespace VideoOS.IM.Common.Dto.DtoResponseObjectModels.ErrorFaultWarning
{
    /// <summary>
    /// A class to hold a list of DtoErrorFaultWarning
    /// </summary>
    public class DtoErrorFaultWarningListResponse :
        DtoResponseBase<IEnumerable<DtoErrorFaultWarning>>
    {
        /// <summary>
        /// Class constructor
        /// </summary>
        public DtoErrorFaultWarningListResponse()
        {
        }
    }
}
