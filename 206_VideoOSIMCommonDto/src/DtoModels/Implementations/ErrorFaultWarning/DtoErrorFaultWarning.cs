using VideoOS.IM.Common.Dto.DtoModels.Abstractions.Common;
using VideoOS.IM.Common.Dto.DtoModels.Interfaces.ErrorFaultWarning;

namespace VideoOS.IM.Common.Dto.DtoModels.Implementations.ErrorFaultWarning
{
    /// <summary>
    /// Definition for a class to hold information about a Warning, Fault or Error
    /// </summary>
    public class DtoErrorFaultWarning 
        : ADtoBaseEntity, IDtoErrorFaultWarning
    {
        /// <summary>
        /// Class constructor
        /// </summary>
        public DtoErrorFaultWarning() : base()
        {
        }
    }
}
