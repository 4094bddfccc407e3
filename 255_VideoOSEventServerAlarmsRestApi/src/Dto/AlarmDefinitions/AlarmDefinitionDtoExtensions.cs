/*
 * Converts alarm definitions between the domain model and the REST DTO, both ways. Item references
 * travel as FQIDs on the domain side and as ItemDto (id plus type name) on the wire. An
 * IRestResourceConverter translates between the two, with RestResource as the step in between.
 * Null collections and null items pass through as null rather than failing. The time profile id
 * and the enable-rule and map-type enums use Guid.Empty and invariant numeric strings
 * respectively.
 */
using System;
using System.Globalization;
using System.Linq;
using VideoOS.EventServer.Alarms.Domain.Configuration;
using VideoOS.EventServer.Common.Domain.Config;
using VideoOS.EventServer.Common.Domain.RestResources;
using VideoOS.EventServer.Common.RestApi.Dto;
using VideoOS.EventServer.Communication.Rest;
using VideoOS.Platform;
using IRestResourceConverter = VideoOS.EventServer.Common.Domain.RestResources.IRestResourceConverter;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmDefinitions
{
    /// <summary>
    /// Extension methods chain: ItemDto to RestResource to FQID inbound, and FQID to RestResource
    /// to ItemDto outbound.
    /// </summary>
    public static class AlarmDefinitionDtoExtensions
    {
        /// <summary>
        /// Maps a Domain AlarmDefinition to AlarmDefinitionDto
        /// </summary>
        public static AlarmDefinitionDto ToDto(this AlarmDefinition definition, IRestResourceConverter converter, IConfigFilterManager configFilterManager, IAlarmActionMapExtractor alarmActionMapExtractor)
        {
            // The TryParse result is ignored: a null or non-GUID EventType leaves eventType as
            // Guid.Empty, and that value is what goes into both EventType and the LookupGroupId
            // call.
            Guid.TryParse(definition.EventType, out var eventType);
            // EnableRule and MapType go out as invariant numeric strings (an EnableRule whose
            // value is 2 becomes "2"), which FromDto parses back. DisplayName repeats Name, and
            // Relations.Self points at the definition under type "alarmDefinitions".
            var dto = new AlarmDefinitionDto
            {
                Enabled = definition.Enabled,
                Name = definition.Name,
                DisplayName = definition.Name,
                Description = definition.Description,
                Id = definition.Id,

                EventType = eventType,
                EventTypeGroup = configFilterManager.LookupGroupId(eventType),
                SourceList = definition.Sources.ToItemDtos(converter),
                EnableRule = ((int)definition.EnableRule).ToString(CultureInfo.InvariantCulture),
                TimeProfile = new ItemDto{Id = definition.TimeProfileId, Type = "timeProfiles"},
                EnableEventList = definition.EnablingEvents.ToItemDtos(converter),
                DisableEventList = definition.DisablingEvents.ToItemDtos(converter),
                ManagementTimeoutTime = definition.ManagementTimeoutTime,
                ManagementTimeoutEventList = definition.ManagementTimeoutEvents.ToItemDtos(converter),
                RelatedCameraList = definition.RelatedCameras.ToItemDtos(converter),
                MapType = definition.MapType.ToString(CultureInfo.InvariantCulture),
                RelatedMap = alarmActionMapExtractor.GetMapId(definition.AlarmActions),
                Owner = definition.Owner,
                Priority = definition.Priority,
                Category = definition.Category,
                TriggerEventList = definition.TriggerEvents.ToItemDtos(converter),
                AutoClose = definition.AutoClose,
                AssignableToAdmins = definition.AssignableToAdmins, 
                RequireReasonOnClose = definition.RequireReasonOnClose, 
                RequireCommentOnClose = definition.RequireCommentOnClose,

                Relations = new RelatedItemDto
                {
                    Self = new ItemDto{Id = definition.Id, Type = "alarmDefinitions"}
                }
            };

            return dto;
        }

        /// <summary>
        /// Maps a AlarmDefinitionDto to a Domain AlarmDefinition
        /// </summary>
        public static AlarmDefinition FromDto(this AlarmDefinitionDto definitionDto, IRestResourceConverter converter, IAlarmActionMapExtractor alarmActionMapExtractor)
        {
            // EnableRule and MapType must be integer strings, or int.Parse throws. TimeProfile
            // must be non-null, and a null Id inside it becomes Guid.Empty. Only Sources resolves
            // folder references. AlarmActions are rebuilt from RelatedMap against the master
            // site's object id. DisplayName, EventTypeGroup and Relations are not read back.
            var alarmDefinition = new AlarmDefinition
            {
                Enabled = definitionDto.Enabled,
                Name = definitionDto.Name,
                Description = definitionDto.Description,
                Id = definitionDto.Id,
                EventType = definitionDto.EventType.ToString(),
                Sources = definitionDto.SourceList.ToFqids(converter, true),
                EnableRule = (EnableRule)int.Parse(definitionDto.EnableRule, CultureInfo.InvariantCulture),
                TimeProfileId = definitionDto.TimeProfile.Id.GetValue(),
                EnablingEvents = definitionDto.EnableEventList.ToFqids(converter),
                DisablingEvents = definitionDto.DisableEventList.ToFqids(converter),
                ManagementTimeoutTime = definitionDto.ManagementTimeoutTime,
                ManagementTimeoutEvents = definitionDto.ManagementTimeoutEventList.ToFqids(converter),
                RelatedCameras = definitionDto.RelatedCameraList.ToFqids(converter),
                MapType = int.Parse(definitionDto.MapType, CultureInfo.InvariantCulture),
                AlarmActions = alarmActionMapExtractor.Create(definitionDto.RelatedMap, EnvironmentManager.Instance.MasterSite.ObjectId),
                Owner = definitionDto.Owner,
                Priority = definitionDto.Priority,
                Category = definitionDto.Category,
                TriggerEvents = definitionDto.TriggerEventList.ToFqids(converter),
                AutoClose = definitionDto.AutoClose,                
                AssignableToAdmins = definitionDto.AssignableToAdmins, 
                RequireReasonOnClose = definitionDto.RequireReasonOnClose, 
                RequireCommentOnClose = definitionDto.RequireCommentOnClose
            };

            return alarmDefinition;
        }

        /// <summary>
        /// Null input gives null; the resource Name becomes the item's Type.
        /// </summary>
        public static ItemDto ToItemDto(this RestResource restResource)
        {
            if (restResource == null)
            {
                return null;
            }

            return new ItemDto
            {
                Id = restResource.Id,
                Type = restResource.Name
            };
        }

        /// <summary>
        /// A null FQID returns null before the converter is called.
        /// </summary>
        public static ItemDto ToItemDto(this FQID fqid, IRestResourceConverter converter)
        {
            if (null == fqid)
            {
                return null;
            }

            return converter.GetRestResource(fqid).ToItemDto();
        }

        /// <summary>
        /// A null list yields null rather than an empty array; null elements stay null in the
        /// output.
        /// </summary>
        public static ItemDto[] ToItemDtos(this System.Collections.Generic.IList<FQID> fqids, IRestResourceConverter converter)
        {
            if (fqids == null)
            {
                return null; 
            }

            return fqids.Select(fqid => fqid.ToItemDto(converter)).ToArray();
        }

        /// <summary>
        /// A null ItemDto yields a null RestResource and therefore a null FQID.
        /// </summary>
        public static FQID ToFqid(this ItemDto itemDto, IRestResourceConverter converter, bool folderSupported = false)
        {
            return itemDto.ToRestResource().ToFqid(converter, folderSupported);
        }

        /// <summary>
        /// A missing Id becomes Guid.Empty through GetValue.
        /// </summary>
        public static RestResource ToRestResource(this ItemDto itemDto)
        {
            if (itemDto == null)
            {
                return null;
            }

            return new RestResource
            {
                Id = itemDto.Id.GetValue(),
                Name = itemDto.Type
            };
        }

        /// <summary>
        /// With folderSupported false, this is a plain GetFqid lookup.
        /// </summary>
        public static FQID ToFqid(this RestResource restResource, IRestResourceConverter converter, bool folderSupported = false)
        {
            if (restResource == null)
            {
                return null;
            }

            FQID fqid = null;
            // The generic lookup runs first so that folder references can resolve to folder FQIDs.
            if (folderSupported)
            {
                fqid = converter.GetFqidGeneric(restResource);
            }

            // The generic result is kept only when it exists and is a folder; a null result or
            // FolderType.No falls back to the plain lookup.
            if (null == fqid || (fqid.FolderType == FolderType.No))
            {
                fqid = converter.GetFqid(restResource);
            }

            return fqid;
        }

        /// <summary>
        /// A null array yields null, not an empty list; folderSupported is applied to every
        /// element.
        /// </summary>
        public static System.Collections.Generic.List<FQID> ToFqids(this ItemDto[] itemDtos, IRestResourceConverter converter, bool folderSupported = false)
        {
            if (itemDtos == null)
            {
                return null; 
            }

            return itemDtos.Select(dto => dto.ToFqid(converter, folderSupported)).ToList();
        }

        /// <summary>
        /// Maps a null Guid to Guid.Empty, so callers always get a value.
        /// </summary>
        public static Guid GetValue(this Guid? nullableGuid)
        {
            return nullableGuid.HasValue ? nullableGuid.Value : Guid.Empty;
        }
    }
}
