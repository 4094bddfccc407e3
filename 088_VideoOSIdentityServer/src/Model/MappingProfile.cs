/*
 * Declares the AutoMapper maps between stored users, logins, login providers and clients and the
 * request and response models. Most maps pair properties by name. Client maps also flatten the
 * scope and redirect rows to plain strings, and the update models map both ways.
 */
using System.Linq;
using AutoMapper;
using VideoOS.IdentityServer.Entities;
using VideoOS.IdentityServer.Model.Requests;
using VideoOS.IdentityServer.Model.Responses;
using Client = Duende.IdentityServer.EntityFramework.Entities.Client;

namespace VideoOS.IdentityServer.Model
{
    /// <summary>
    /// The maps between the admin API's models and the stored entities; properties map by name.
    /// </summary>
    public class MappingProfile : Profile
    {
        public MappingProfile()
        {
            // ClientDto gets only the scope strings and redirect URI strings, not the child
            // entities with their Ids.
            CreateMap<Client, ClientDto>()
                .ForMember(d => d.ClientScopes, o => o.MapFrom(s => s.AllowedScopes.Select(a => a.Scope)))
                .ForMember(d => d.ClientRedirectUris, o => o.MapFrom(s => s.RedirectUris.Select(r => r.RedirectUri)));
            CreateMap<VmsUser, UserDto>();
            CreateMap<VmsUserClaim, UserClaimDto>();
            CreateMap<Login, UserLoginDto>();
            // This map runs one way only; a creation model never comes back out of a VmsUser.
            CreateMap<UserForCreationModel, VmsUser>();
            // ReverseMap also lets an update model be mapped onto an existing VmsUser.
            CreateMap<VmsUser, UserForUpdateModel>().ReverseMap();
            CreateMap<Login, LoginDto>();
            CreateMap<LoginForCreationModel, Login>();
            CreateMap<LoginProvider, LoginProviderDto>();
            CreateMap<LoginProviderForCreationModel, LoginProvider>();
            // As with users, the reverse map lets an update model be applied back onto a
            // LoginProvider entity.
            CreateMap<LoginProvider, LoginProviderForUpdateModel>().ReverseMap();
        }
    }
}
