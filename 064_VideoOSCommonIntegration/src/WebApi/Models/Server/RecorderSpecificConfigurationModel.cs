/*
 * Carries one recorder's configuration as a versioned data set DTO, plus extra key-value pairs and
 * the recorder id, under data contract serialization. The dataset constructor fills the DTO
 * through WriteDataSet, and CompileDataSet reads it back through ReadDataSet, so the two run in
 * opposite directions. Only members marked DataMember here join the data contract.
 */
using System;
using System.Runtime.Serialization;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    [Serializable]
    [DataContract]
    public class RecorderSpecificConfigurationModel : DataSetWithVersionDto
    {
        public RecorderSpecificConfigurationModel()
        { }

        public RecorderSpecificConfigurationModel(ConfigurationDataSet dataSet)
        {
            WriteDataSet(dataSet);
        }

        /// <summary>
        /// Creates a new ConfigurationDataSet on each call and reads this model's content into it.
        /// </summary>
        public ConfigurationDataSet CompileDataSet()
        {
            var dataSet = new ConfigurationDataSet();
            ReadDataSet(dataSet);
            return dataSet;
        }

        [DataMember]
        public KeyValueDto[] AdditionalConfiguration { get; set; }

        [DataMember]
        public Guid RecorderId { get; set; }
    }
}
