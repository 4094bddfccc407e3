using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.IM.Common.Dto.DtoModels.Abstractions.Common;
using VideoOS.IM.Common.Dto.DtoRequestObjectModels.Paging;
using VideoOS.IM.Common.Dto.DtoResponseObjectModels.Common;

namespace VideoOS.IM.Common.Service.Interfaces.Common
{
    /// <summary>
    /// Data access to one kind of DTO item: each call answers with a response that carries the item(s) or the error message.
    /// </summary>
    /// <typeparam name="TIdType">Type of the id property.</typeparam>
    /// <typeparam name="TDto">Type of the DTO-model.</typeparam>
    /// <typeparam name="TDtoResponse">Type of the response for a DTO-model.</typeparam>
    /// <typeparam name="TDtoListResponse">Type of the response for a collection of DTO-models.</typeparam>
    public interface IDtoObjectBaseDAL<TIdType, TDto, TDtoResponse, TDtoListResponse>
        where TDto : ADtoBaseEntity
        where TDtoResponse : DtoResponseBase<TDto>
        where TDtoListResponse : DtoResponseBase<IEnumerable<TDto>>
    {
        TDtoResponse Create(TDto inObject);

        Task<TDtoResponse> CreateAsync(TDto inObject, CancellationToken cancellationToken = default);

        TDtoResponse Delete(TIdType inObjectId);

        Task<TDtoResponse> DeleteAsync(TIdType inObjectId, CancellationToken cancellationToken = default);

        TDtoResponse Get(TIdType inId);

        TDtoListResponse GetList(DtoPaging inPaging = null);

        Task<TDtoListResponse> GetListAsync(DtoPaging inPaging = null, CancellationToken cancellationToken = default);

        TDtoResponse Update(TDto inObject);
    }
}
