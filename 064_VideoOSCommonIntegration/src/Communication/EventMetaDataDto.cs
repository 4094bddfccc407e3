using System;
using System.Collections.Generic;
using VideoOS.Common.Integration.Communication.Internal;

namespace VideoOS.Common.Integration.Communication
{
    /// <summary>
    /// DTO-class.
    /// </summary>
    [Serializable]
    public sealed class EventMetaDataCollectionDto : List<EventMetaDataDto>
    {
    }

    /// <summary>
    /// DTO-class for <see cref="VideoOS.Common.Integration.Rule.EventMetaData"/>.
    /// </summary>
    [Serializable]
    public sealed class EventMetaDataDto
    {
		public string Name;

		/// <summary>
		/// Both enums go through the DtoConvert mappings in each direction, keeping the DTO enums
		/// apart from the rule enums.
		/// </summary>
		public MetaTypeDto MetaType;

		public MetaDataTypeDto DataType;

		/// <summary>
		/// The value always travels as a string whatever DataType says; nothing is parsed here.
		/// </summary>
		public string Value;

		/// <summary>
		/// Create a <see cref="EventMetaDataDto"/> -object from a <see cref="VideoOS.Common.Integration.Rule.EventMetaData"/> -object.
		/// </summary>
		public static EventMetaDataDto Create(Rule.EventMetaData eventMetaData)
        {
            if (eventMetaData == null)
				throw new ArgumentNullException("eventMetaData");

            return new EventMetaDataDto
                {
                    Name = eventMetaData.Name, 
                    MetaType = DtoConvert.ToMetaTypeDto(eventMetaData.MetaType), 
                    DataType = DtoConvert.ToMetaDataTypeDto(eventMetaData.DataType), 
                    Value = eventMetaData.Value
                };
        }

		// ReSharper disable once UnusedMember.Global
		/// <summary>
		/// Create a <see cref="VideoOS.Common.Integration.Rule.EventMetaData"/> -object from a <see cref="EventMetaDataDto"/> -object.
		/// </summary>
		public static Rule.EventMetaData CreateEventMetaData(EventMetaDataDto eventMetaDataDto)
        {
            if (eventMetaDataDto == null)
				throw new ArgumentNullException("eventMetaDataDto");

			var metaType = DtoConvert.ToMetaTypeEnum(eventMetaDataDto.MetaType);
			var dataType = DtoConvert.ToDataTypeEnum(eventMetaDataDto.DataType);
			var eventMetaData = new Rule.EventMetaData(eventMetaDataDto.Name, metaType, dataType, eventMetaDataDto.Value);

			return eventMetaData;
        }
    }
}
