using VideoOS.IM.Common.Dto.DtoRequestObjectModels.Paging;

namespace VideoOS.IM.Common.Dto.DtoResponseObjectModels.Common
{
    /// <summary>
    /// DtoResponseBase
    /// </summary>
    public abstract class DtoResponseBase
    {
        /// <summary>
        /// Success
        /// </summary>
        public bool Success { get; set; }

        /// <summary>
        /// Caption
        /// </summary>
        public string Caption { get; set; }

        /// <summary>
        /// Message
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// MessageDescription
        /// </summary>
        public string MessageDescription { get; set; }

        /// <summary>
        /// PagingObject
        /// </summary>
        public DtoPaging PagingObject { get; set; }
    }

    /// <summary>
    /// DtoResponseBase
    /// </summary>
    public abstract class DtoResponseBase<TDto> : DtoResponseBase
    {
        /// <summary>
        /// Value
        /// </summary>
        public TDto Value { get; set; }
    }
}
