/*
 * Turns the platform's access control element hierarchy into serializable DTO classes for a REST
 * response. There is one static ToDto overload per element kind, and the compile-time type of the
 * argument picks the overload. The server and unit variants first call the operationable overload,
 * then copy its result into their own more derived DTO class. FromAccessControlElement checks the
 * runtime type and wraps the result with the runtime class name, and ACOperationableElementDTOList
 * collects these wrappers under "array". Child lists are built with LINQ Select, so they stay lazy
 * until the serializer enumerates them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;

namespace VideoOS.EventServer.AccessControl.Plugin.RestService.Dto
{
    public class GetAccessControlOperationableElementsResponse
    {
        /// <summary>
        /// Base mapping for any element with no more specific case; every overload here returns
        /// null for a null argument instead of throwing, and each one copies the same six shared
        /// fields.
        /// </summary>
        public static AccessControlElementDTO ToDto(AccessControlElement element)
        {
            if ( element == null )
            {
                return null;
            }

            return new AccessControlElementDTO()
            {
                Id = element.Id,
                Name = element.Name,
                ExternalId = element.ExternalId,
                IconKey = element.IconKey,
                Properties = element.Properties,
                TypeId = element.TypeId,
            };
        }

        /// <summary>
        /// Copies the shared fields plus Order.
        /// </summary>
        public static AccessControlCommandTypeDTO ToDto(AccessControlCommandType commandType)
        {
            if ( commandType == null )
            {
                return null;
            }

            return new AccessControlCommandTypeDTO()
            {
                Id = commandType.Id,
                Name = commandType.Name,
                ExternalId = commandType.ExternalId,
                IconKey = commandType.IconKey,
                Properties = commandType.Properties,
                TypeId = commandType.TypeId,
                Order = commandType.Order,
            };
        }

        public static AccessControlEventTypeDTO ToDto(AccessControlEventType eventType)
        {
            if ( eventType == null )
            {
                return null;
            }

            return new AccessControlEventTypeDTO()
            {
                Id = eventType.Id,
                Name = eventType.Name,
                ExternalId = eventType.ExternalId,
                IconKey = eventType.IconKey,
                Properties = eventType.Properties,
                TypeId = eventType.TypeId,
            };
        }

        /// <summary>
        /// Also used for the state type list inside operationable types.
        /// </summary>
        public static AccessControlTypeDTO ToDto(AccessControlType type)
        {
            if ( type == null )
            {
                return null;
            }
            
            return new AccessControlTypeDTO()
            {
                Id = type.Id,
                Name = type.Name,
                ExternalId = type.ExternalId,
                IconKey = type.IconKey,
                Properties = type.Properties,
                TypeId = type.TypeId,
            };
        }

        /// <summary>
        /// Command, event and state type lists go through the matching ToDto overloads. A null
        /// source list leaves the DTO list null, and an empty one gives an empty sequence. Because
        /// Select is deferred, the source lists are read when the DTO is serialized, not here.
        /// </summary>
        public static AccessControlOperationableTypeDTO ToDto(AccessControlOperationableType operationableType)
        {
            if ( operationableType == null )
            {
                return null;
            }
            
            return new AccessControlOperationableTypeDTO()
            {
                Id = operationableType.Id,
                Name = operationableType.Name,
                ExternalId = operationableType.ExternalId,
                IconKey = operationableType.IconKey,
                Properties = operationableType.Properties,
                TypeId = operationableType.TypeId,
                CommandTypes = operationableType.AccessControlCommandTypes?.Select(ToDto),
                EventTypes = operationableType.AccessControlEventTypes?.Select(ToDto),
                StateTypes = operationableType.AccessControlStateTypes?.Select(ToDto)
            };
        }

        public static AccessControlServerTypeDTO ToDto(AccessControlServerType serverType)
        {
            if ( serverType == null )
            {
                return null;
            }
            
            // The operationable overload builds the shared fields and the three lazy lists once. A
            // base DTO object cannot become a derived one, so its values are then copied into
            // AccessControlServerTypeDTO, which adds no members of its own.
            var operationableTypeDto = ToDto(serverType as AccessControlOperationableType);
            return new AccessControlServerTypeDTO()
            {
                Id = operationableTypeDto.Id,
                Name = operationableTypeDto.Name,
                ExternalId = operationableTypeDto.ExternalId,
                IconKey = operationableTypeDto.IconKey,
                Properties = operationableTypeDto.Properties,
                TypeId = operationableTypeDto.TypeId,
                CommandTypes = operationableTypeDto.CommandTypes,
                EventTypes = operationableTypeDto.EventTypes,
                StateTypes = operationableTypeDto.StateTypes
            };
        }

        public static AccessControlUnitTypeDTO ToDto(AccessControlUnitType unitType)
        {
            if ( unitType == null )
            {
                return null;
            }
            
            // Same reuse as for server types: the operationable mapping is built once and copied
            // into the unit type DTO class.
            var operationableTypeDto = ToDto(unitType as AccessControlOperationableType);
            return new AccessControlUnitTypeDTO
            {
                Id = operationableTypeDto.Id,
                Name = operationableTypeDto.Name,
                ExternalId = operationableTypeDto.ExternalId,
                IconKey = operationableTypeDto.IconKey,
                Properties = operationableTypeDto.Properties,
                TypeId = operationableTypeDto.TypeId,
                CommandTypes = operationableTypeDto.CommandTypes,
                EventTypes = operationableTypeDto.EventTypes,
                StateTypes = operationableTypeDto.StateTypes
            };
        }

        public static AccessControlOperationableInstanceDTO ToDto(AccessControlOperationableInstance operationableInstance)
        {
            if ( operationableInstance == null )
            {
                return null;
            }
            
            // Supported command types are mapped lazily, like the type lists. DrarivelItemId is
            // null when either DrarivelItem or its FQID is null; otherwise it is that FQID's
            // ObjectId.
            return new AccessControlOperationableInstanceDTO()
            {
                Id = operationableInstance.Id,
                Name = operationableInstance.Name,
                ExternalId = operationableInstance.ExternalId,
                IconKey = operationableInstance.IconKey,
                Properties = operationableInstance.Properties,
                TypeId = operationableInstance.TypeId,
                AccessControlType = ToDto(operationableInstance.AccessControlType),
                SupportedCommandTypes = operationableInstance.SupportedAccessControlCommandTypes?.Select(ToDto),
                RelatedSurveillanceItems = operationableInstance.RelatedSurveillanceItems,
                DrarivelItemId = operationableInstance.DrarivelItem?.FQID?.ObjectId,
                Enabled = operationableInstance.Enabled,
                Licensed = operationableInstance.Licensed,
                LicenseExpiration = operationableInstance.LicenseExpiration
            };
        }

        public static AccessControlServerDTO ToDto(AccessControlServer server)
        {
            if ( server == null )
            {
                return null;
            }
            
            // The instance fields, including the mapped nested type and the lazy command list,
            // come from the operationable instance overload and are copied into the server DTO.
            var operationableInstanceDto = ToDto(server as AccessControlOperationableInstance);
            return new AccessControlServerDTO()
            {
                Id = operationableInstanceDto.Id,
                Name = operationableInstanceDto.Name,
                ExternalId = operationableInstanceDto.ExternalId,
                IconKey = operationableInstanceDto.IconKey,
                Properties = operationableInstanceDto.Properties,
                TypeId = operationableInstanceDto.TypeId,
                AccessControlType = operationableInstanceDto.AccessControlType,
                SupportedCommandTypes = operationableInstanceDto.SupportedCommandTypes,
                RelatedSurveillanceItems = operationableInstanceDto.RelatedSurveillanceItems,
                DrarivelItemId = operationableInstanceDto.DrarivelItemId,
                Enabled = operationableInstanceDto.Enabled,
                Licensed = operationableInstanceDto.Licensed,
                LicenseExpiration = operationableInstanceDto.LicenseExpiration,
            };
        }

        public static AccessControlUnitDTO ToDto(AccessControlUnit unit)
        {
            if ( unit == null )
            {
                return null;
            }
            
            // Same reuse as for servers; Position is then read straight from the unit, because the
            // base DTO carries no position.
            var operationableInstanceDto = ToDto(unit as AccessControlOperationableInstance);
            return new AccessControlUnitDTO()
            {
                Id = operationableInstanceDto.Id,
                Name = operationableInstanceDto.Name,
                ExternalId = operationableInstanceDto.ExternalId,
                IconKey = operationableInstanceDto.IconKey,
                Properties = operationableInstanceDto.Properties,
                TypeId = operationableInstanceDto.TypeId,
                AccessControlType = operationableInstanceDto.AccessControlType,
                SupportedCommandTypes = operationableInstanceDto.SupportedCommandTypes,
                RelatedSurveillanceItems = operationableInstanceDto.RelatedSurveillanceItems,
                DrarivelItemId = operationableInstanceDto.DrarivelItemId,
                Enabled = operationableInstanceDto.Enabled,
                Licensed = operationableInstanceDto.Licensed,
                LicenseExpiration = operationableInstanceDto.LicenseExpiration,
                Position = unit.Position,
            };
        }
        
        /// <summary>
        /// Starts as an empty list so entries can be added without a null check; on deserialization
        /// the "array" key must exist but may be null.
        /// </summary>
        [JsonProperty("array", Required = Required.AllowNull)]
        public List<ACOperationableElementDTO> ACOperationableElementDTOList { get; set; } = new List<ACOperationableElementDTO>();

        /// <summary>
        /// Envelope for one element: "type" holds the element's runtime class name and "data" holds
        /// the mapped DTO. Json.NET writes the members of the value's runtime type, so "data"
        /// carries the derived fields even though the property is declared as the base DTO.
        /// </summary>
        public class ACOperationableElementDTO
        {
            [JsonProperty("type")]
            public string Type { get; set; }
            [JsonProperty("data")]
            public AccessControlElementDTO Data { get; set; }
            
            public static ACOperationableElementDTO FromAccessControlElement(AccessControlElement accessControlElement)
            {
                if ( accessControlElement == null )
                {
                    return null;
                }

                // Type comes from GetType().Name, so a subclass of AccessControlServer reports its
                // own class name while its data takes the server DTO shape.
                var dto = new ACOperationableElementDTO()
                {
                    Type = accessControlElement.GetType().Name
                };
                // The first matching case wins, so derived kinds must come before the kinds they
                // derive from; the compiler rejects a case that an earlier one already covers.
                switch (accessControlElement)
                {
                    case AccessControlServer asAccessControlServer:
                        dto.Data = ToDto(asAccessControlServer);
                        break;
                    case AccessControlUnit asAccessControlUnit:
                        dto.Data = ToDto(asAccessControlUnit);
                        break;
                    case AccessControlServerType asAccessControlServerType:
                        dto.Data = ToDto(asAccessControlServerType);
                        break;
                    case AccessControlUnitType asAccessControlUnitType:
                        dto.Data = ToDto(asAccessControlUnitType);
                        break;
                    case AccessControlCommandType asAccessControlCommandType:
                        dto.Data = ToDto(asAccessControlCommandType);
                        break;
                    case AccessControlEventType asAccessControlEventType:
                        dto.Data = ToDto(asAccessControlEventType);
                        break;
                    case AccessControlOperationableType asAccessControlOperationableType:
                        dto.Data = ToDto(asAccessControlOperationableType);
                        break;
                    case AccessControlOperationableInstance asAccessControlOperationableInstance:
                        dto.Data = ToDto(asAccessControlOperationableInstance);
                        break;
                    case AccessControlInstance asAccessControlInstance:
                        dto.Data = ToDto(asAccessControlInstance);
                        break;
                    case AccessControlType asAccessControlType:
                        dto.Data = ToDto(asAccessControlType);
                        break;
                    // Any other element gets the base mapping and carries only the six shared
                    // fields.
                    default:
                        dto.Data = ToDto(accessControlElement);
                        break;
                }

                return dto;
            }
        }

        /// <summary>
        /// IconKey is written by Json.NET as a hyphenated Guid string, the same text that
        /// ACPngIcon.FromSystemDrawingIcon produces with Guid.ToString().
        /// </summary>
        public class AccessControlElementDTO
        {
            [JsonProperty("id")]
            public Guid Id { get; set; }
            [JsonProperty("name")]
            public string Name { get; set; }
            [JsonProperty("externalId")]
            public string ExternalId { get; set; }
            [JsonProperty("iconKey")]
            public Guid IconKey { get; set; }
            [JsonProperty("properties")]
            public IEnumerable<Property> Properties { get; set; }
            [JsonProperty("typeId")]
            public Guid TypeId { get; set; }
        }
        
        public class AccessControlTypeDTO : AccessControlElementDTO
        {}
        
        /// <summary>
        /// Adds Order, the one value the command type mapping copies beyond the shared fields.
        /// </summary>
        public class AccessControlCommandTypeDTO : AccessControlTypeDTO
        {
            [JsonProperty("order")]
            public int Order { get; set; }
        }
        
        public class AccessControlEventTypeDTO : AccessControlTypeDTO
        {}
        
        /// <summary>
        /// The lists are typed IEnumerable so the ToDto overloads can hand over deferred Select
        /// results without materializing them.
        /// </summary>
        public class AccessControlOperationableTypeDTO : AccessControlTypeDTO
        {
            [JsonProperty("commandTypes")]
            public IEnumerable<AccessControlCommandTypeDTO> CommandTypes { get; set; }
            
            [JsonProperty("eventTypes")]
            public IEnumerable<AccessControlEventTypeDTO> EventTypes { get; set; }
            
            [JsonProperty("stateTypes")]
            public IEnumerable<AccessControlTypeDTO> StateTypes { get; set; }
        }
        
        public class AccessControlServerTypeDTO : AccessControlOperationableTypeDTO
        {}
        
        public class AccessControlUnitTypeDTO : AccessControlOperationableTypeDTO
        {}
        
        /// <summary>
        /// Here "type" holds the nested type DTO object, unlike the class-name string under "type"
        /// in ACOperationableElementDTO.
        /// </summary>
        public class AccessControlInstanceDTO : AccessControlElementDTO
        {
            [JsonProperty("type")]
            public AccessControlTypeDTO AccessControlType { get; set; }
        }
        
        
        public class AccessControlOperationableInstanceDTO : AccessControlInstanceDTO
        {
            [JsonProperty("supportedCommandTypes")]
            public IEnumerable<AccessControlCommandTypeDTO> SupportedCommandTypes { get; set; }
            
            [JsonProperty("relatedSurveillanceItems")]
            public IEnumerable<FQID> RelatedSurveillanceItems { get; set; }

            /// <summary>
            /// Serialized as "drarivelItem" although it holds only an id; it is null when the
            /// source item or its FQID is missing.
            /// </summary>
            [JsonProperty("drarivelItem")]
            public Guid? DrarivelItemId { get; set; }
            
            [JsonProperty("enabled")]
            public bool Enabled { get; set; }
            
            [JsonProperty("licensed")]
            public bool Licensed { get; set; }
            
            /// <summary>
            /// A non-nullable DateTime, so an unset value serializes as DateTime.MinValue.
            /// </summary>
            [JsonProperty("licenseExpiration")]
            public DateTime LicenseExpiration { get; set; }
        }
        
        public class AccessControlServerDTO : AccessControlOperationableInstanceDTO
        {}

        /// <summary>
        /// Adds the unit's position to the shared instance fields.
        /// </summary>
        public class AccessControlUnitDTO : AccessControlOperationableInstanceDTO
        {
            [JsonProperty("position")]
            public PositioningInformation Position { get; set; }
        }
    }
}
