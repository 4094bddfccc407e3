using VideoOS.IM.Common.Dto.DtoModels.Implementations.ErrorFaultWarning;
using VideoOS.IM.Common.Dto.DtoResponseObjectModels.Common;

namespace VideoOS.IM.Common.Dto.DtoResponseObjectModels.ErrorFaultWarning
{
    /// <summary>
    /// A class to hold a single instance of DtoErrorFaultWarning
    /// </summary>
    public class DtoErrorFaultWarningResponse :
        DtoResponseBase<DtoErrorFaultWarning>
    {
        /// <summary>
        /// Class constructor
        /// </summary>
        public DtoErrorFaultWarningResponse()
        {
        }
    }
}
