/*
 * Converts the complete configuration between its transfer form (CompleteConfigurationDto) and its
 * web API model form, in both directions. Each of the three sections (system configuration,
 * security configuration and security tokens) is converted on its own, and a missing section stays
 * null on the other side instead of failing the whole conversion. The response status is copied
 * unchanged. The two Convert overloads mirror each other, so a section added to one direction
 * needs the matching change in the other.
 */
using System;
using VideoOS.Common.Integration.Communication;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    using SecurityToken = VideoOS.Common.Integration.Security.SecurityToken;

    /// <summary>
    /// Represents all configuration data objects.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CompleteConfigurationModel
    {
        /// <summary>
        /// Model holding data related to server configuration.
        /// </summary>
        [DataMember]
        public SystemConfigurationModel SystemConfigurationModel { get; set; }
        
        /// <summary>
        ///Model holding data related to security configuration.
        /// </summary>
        [DataMember]
        public SecurityConfigurationModel SecurityConfigurationModel { get; set; }

        /// <summary>
        /// Model holding data related to security tokens.
        /// </summary>
        [DataMember]
        public SecurityTokenCollectionModel SecurityTokenCollectionModel { get; set; }
    
        /// <summary>
        /// Gets or sets the server response status.
        /// </summary>
        [DataMember]
        [EnumDataType(typeof(ServerResponseStatusDto))]
        public ServerResponseStatusDto ServerResponseStatus { get; set; }

        /// <summary>
        /// Converts the provided DTO to a CompleteConfigurationModel.
        /// </summary>
        /// <param name="dto">Data transfer object to convert.</param>
        /// <returns>The converted CompleteConfigurationModel.</returns>
        public static CompleteConfigurationModel Convert(CompleteConfigurationDto dto)
        {
            // A null DTO gives a null model rather than an exception, so callers must handle null.
            if (dto == null) return null;

            // The model constructor writes the DTO's data set into the model, and the timestamps
            // are copied afterwards in the object initializer.
            var systemConfigurationModel = dto.SystemConfigurationDto == null ? null :
                  new SystemConfigurationModel(dto.SystemConfigurationDto.DataSet)
                  {
                      LastUpdate = dto.SystemConfigurationDto.LastUpdate,
                      NextUpdate = dto.SystemConfigurationDto.NextUpdate,
                  };

            var securityConfigurationModel = dto.SecurityConfigurationDto == null ? null :
                  new SecurityConfigurationModel(dto.SecurityConfigurationDto.DataSet)
                  {
                      LastUpdate = dto.SecurityConfigurationDto.LastUpdate,
                      NextUpdate = dto.SecurityConfigurationDto.NextUpdate
                  };

            // The token section stays null unless the DTO carries one, keeping "no tokens section"
            // distinct from an empty list.
            SecurityTokenCollectionModel securityTokenCollectionModel = null;
            if (dto.SecurityTokensDto != null)
            {
                var securityTokens = new List<SecurityTokenDto>();
                // Each token is unpacked from the collection DTO and rewrapped one by one as a
                // SecurityTokenDto, which is the type the model exposes.
                foreach (var securityToken in SecurityTokenCollectionDto.GetSecurityTokens(dto.SecurityTokensDto))
                {
                    securityTokens.Add(SecurityTokenDto.Create(securityToken));
                }

                // The list is already filled at this point, so the model holds a fixed set of
                // tokens rather than a lazy query over the DTO.
                securityTokenCollectionModel = new SecurityTokenCollectionModel
                {
                    LastUpdate = dto.SecurityTokensDto.LastUpdate,
                    NextUpdate = dto.SecurityTokensDto.NextUpdate,
                    SecurityTokens = securityTokens
                };
            }
            

            return new CompleteConfigurationModel
            {
                SystemConfigurationModel = systemConfigurationModel,
                SecurityConfigurationModel = securityConfigurationModel,
                SecurityTokenCollectionModel = securityTokenCollectionModel,
                ServerResponseStatus = dto.ServerResponseStatus
            };
        }

        /// <summary>
        /// Converts the provided CompleteConfigurationModel to a DTO.
        /// </summary>
        /// <param name="model">Model to convert.</param>
        /// <returns>The converted data transfer object.</returns>
        public static CompleteConfigurationDto Convert(CompleteConfigurationModel model)
        {
            // As in the other direction, a null model gives a null DTO.
            if (model == null) return null;

            SystemConfigurationDto systemConfigurationDto = null;
            if (model.SystemConfigurationModel != null)
            {
                // The model's DataSet getter builds a new data set on each read, so this DTO gets
                // its own copy rather than a shared instance.
                systemConfigurationDto = new SystemConfigurationDto(model.SystemConfigurationModel.DataSet);
                systemConfigurationDto.LastUpdate = model.SystemConfigurationModel.LastUpdate;
                systemConfigurationDto.NextUpdate = model.SystemConfigurationModel.NextUpdate;
            }

            SecurityConfigurationDto securityConfigurationDto = null;
            if (model.SecurityConfigurationModel != null)
            {
                // Mirrors the system configuration step: a fresh data set is read from the model,
                // then the timestamps are copied over.
                securityConfigurationDto = new SecurityConfigurationDto(model.SecurityConfigurationModel.DataSet);
                securityConfigurationDto.LastUpdate = model.SecurityConfigurationModel.LastUpdate;
                securityConfigurationDto.NextUpdate = model.SecurityConfigurationModel.NextUpdate;
            }

            SecurityTokenCollectionDto securityTokenCollectionDto = null;
            if (model.SecurityTokenCollectionModel != null)
            {
                var securityTokens = new List<Security.SecurityToken>();
                // When a token collection model is present, its SecurityTokens must be non-null,
                // because it is enumerated here without a check.
                foreach (var securityTokenDto in model.SecurityTokenCollectionModel.SecurityTokens)
                {
                    var securityToken = SecurityTokenDto.CreateSecurityToken(securityTokenDto);
                    securityTokens.Add(securityToken);
                }

                // The collection DTO is created from the array first, and its timestamps are set
                // afterwards because Create takes only the tokens.
                securityTokenCollectionDto = SecurityTokenCollectionDto.Create(securityTokens.ToArray());
                securityTokenCollectionDto.LastUpdate = model.SecurityTokenCollectionModel.LastUpdate;
                securityTokenCollectionDto.NextUpdate = model.SecurityTokenCollectionModel.NextUpdate;
            }

            // Absent sections are passed as null, so the DTO keeps the same shape the model had.
            return new CompleteConfigurationDto(model.ServerResponseStatus, systemConfigurationDto, securityConfigurationDto, securityTokenCollectionDto);
        }
    }
}
