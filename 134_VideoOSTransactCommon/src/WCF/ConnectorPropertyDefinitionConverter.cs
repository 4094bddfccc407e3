using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform;
using VideoOS.Platform.Transact.Connector.Property;
using VideoOS.Transact.Common.WCF.DataContracts;

namespace VideoOS.Transact.Common.WCF
{
    /// <summary>
    /// Converter class for converting connector properties between the Drarivel and WCF object model.
    /// </summary>
    public static class ConnectorPropertyDefinitionConverter
    {
        #region constants

        /// <summary>
        /// These strings are the wire form of the property type and must match on both ends of the
        /// channel.
        /// </summary>
        private const string BoolType = "BOOL";
        private const string IntType = "INT";
        private const string StringType = "STRING";
        private const string PasswordType = "PASSWORD";
        private const string OptionType = "OPTION";

        #endregion

        #region WCF

        /// <summary>
        /// Converts a boolean type connector property to a dto object for WCF communication.
        /// </summary>
        public static ConnectorPropertyDefinitionDto ConvertToDto(ConnectorBooleanPropertyDefinition definition)
        {
            return CreateCommonFields(definition, BoolType);
        }

        /// <summary>
        /// Converts a int type connector property to a dto object for WCF communication.
        /// </summary>
        public static ConnectorPropertyDefinitionDto ConvertToDto(ConnectorIntegerPropertyDefinition definition)
        {
            var dto = CreateCommonFields(definition, IntType);
            dto.MaxValue = definition.MaxValue;
            dto.MinValue = definition.MinValue;
            return dto;
        }

        /// <summary>
        /// Converts a string type connector property to a dto object for WCF communication.
        /// </summary>
        public static ConnectorPropertyDefinitionDto ConvertToDto(ConnectorStringPropertyDefinition definition)
        {
            var dto = CreateCommonFields(definition, StringType);
            dto.MaxLength = definition.MaxLength;
            dto.MinLength = definition.MinLength;
            return dto;
        }

        /// <summary>
        /// Converts a password type connector property to a dto object for WCF communication.
        /// </summary>
        public static ConnectorPropertyDefinitionDto ConvertToDto(ConnectorPasswordPropertyDefinition definition)
        {
            var dto = CreateCommonFields(definition, PasswordType);
            dto.MaxLength = definition.MaxLength;
            dto.MinLength = definition.MinLength;
            return dto;
        }

        /// <summary>
        /// Converts a option type connector property to a dto object for WCF communication.
        /// </summary>
        public static ConnectorPropertyDefinitionDto ConvertToDto(ConnectorOptionsPropertyDefinition definition)
        {
            var dto = CreateCommonFields(definition, OptionType);
            // With null options the dto keeps its default value options rather than an empty
            // sequence.
            if (definition.ValueOptions != null)
                dto.ValueOptions = definition.ValueOptions.Select(ConvertToDto);
            return dto;
        }

        private static ValueOptionDto ConvertToDto(ConnectorPropertyValueOption option)
        {
            return new ValueOptionDto
            {
                Key = option.Key,
                DisplayName = option.DisplayName
            };
        }

        /// <summary>
        /// Holds only the fields every property type has; the type-specific limits are set by each
        /// caller.
        /// </summary>
        private static ConnectorPropertyDefinitionDto CreateCommonFields<T>(ConnectorPropertyDefinition<T> definition, string propertyType)
        {
            return new ConnectorPropertyDefinitionDto
            {
                PropertyType = propertyType,
                DisplayName = definition.DisplayName,
                Key = definition.Key,
                ToolTip = definition.ToolTip,
                DefaultValue = definition.DefaultValue
            };
        }

        #endregion

        #region Drarivel

        /// <summary>
        /// Convert a collection of connector property definitions sent over the WCF channel to an instance in the Drarivel object model.
        /// </summary>
        /// <param name="definitionDtos">The collection of definition dto objects</param>
        /// <returns>The corresponding collection of definition instances from the Drarivel object model.</returns>
        public static IEnumerable<ConnectorPropertyDefinition> ConvertFromDto(IEnumerable<ConnectorPropertyDefinitionDto> definitionDtos)
        {
            // A null collection gives an empty sequence rather than throwing.
            if (definitionDtos == null)
                return Enumerable.Empty<ConnectorPropertyDefinition>();

            // Definitions of unknown type are logged and left out, so the result can be shorter
            // than the input.
            return definitionDtos
                .Select(ConvertFromDto)
                .Where(def => def != null);
        }

        /// <summary>
        /// Converts a connector property definition dto sent over the WCF channel to an instance in the Drarivel object model. 
        /// </summary>
        /// <param name="dto">A definition dto object.</param>
        /// <returns>The corresponding definition instances from the Drarivel object model.</returns>
        public static ConnectorPropertyDefinition ConvertFromDto(ConnectorPropertyDefinitionDto dto)
        {
            if (dto == null)
                throw new ArgumentNullException(nameof(dto));
            switch (dto.PropertyType)
            {
                case IntType:
                    // The unboxing casts throw when DefaultValue does not hold exactly that type,
                    // for example a long in an INT property.
                    return new ConnectorIntegerPropertyDefinition(dto.Key, dto.DisplayName, (int)dto.DefaultValue, dto.ToolTip)
                    {
                        MinValue = dto.MinValue,
                        MaxValue = dto.MaxValue
                    };
                case BoolType:
                    return new ConnectorBooleanPropertyDefinition(dto.Key, dto.DisplayName, (bool)dto.DefaultValue, dto.ToolTip);
                case OptionType:
                    // If ValueOptions is null, the options conversion below throws.
                    return new ConnectorOptionsPropertyDefinition(dto.Key, dto.DisplayName, (string)dto.DefaultValue,
                        dto.ToolTip, ConvertFromDto(dto.ValueOptions));
                case PasswordType:
                    return new ConnectorPasswordPropertyDefinition(dto.Key, dto.DisplayName, (string)dto.DefaultValue,
                        dto.ToolTip)
                    {
                        MinLength = dto.MinLength,
                        MaxLength = dto.MaxLength
                    };
                case StringType:
                    return new ConnectorStringPropertyDefinition(dto.Key, dto.DisplayName, (string)dto.DefaultValue,
                        dto.ToolTip)
                    {
                        MinLength = dto.MinLength,
                        MaxLength = dto.MaxLength
                    };
                // An unknown type is logged as an error and returns null instead of throwing.
                default:
                    EnvironmentManager.Instance.Log(true, typeof(ConnectorPropertyDefinitionConverter).Name,
                        "Failed to convert instance of ConnectorPropertyDefinitionDto. Property type: " + dto.PropertyType);
                    return null;
            }
        }

        private static IEnumerable<ConnectorPropertyValueOption> ConvertFromDto(IEnumerable<ValueOptionDto> valueOptions)
        {
            // The projection is lazy and throws on a null collection or a null element.
            return valueOptions.Select(dto => new ConnectorPropertyValueOption(dto.Key, dto.DisplayName));
        }

        #endregion
    }
}
