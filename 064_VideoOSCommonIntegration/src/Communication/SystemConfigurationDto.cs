using System;
using System.Runtime.Serialization;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Common.Integration.Communication
{
    /// <summary>
    /// The system configuration as a DataSet with version
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class SystemConfigurationDto : DataSetWithVersionDto
    {
        /// <summary>
        /// The dataset is serialized right away, so later changes to it do not affect this DTO.
        /// </summary>
        public SystemConfigurationDto(ConfigurationDataSet dataSet)
        {
            WriteDataSet(dataSet);
        }

        /// <summary>
        /// Returns a new dataset read from the stored configuration
        /// </summary>
        public ConfigurationDataSet DataSet
        {
            // Every read builds and fills a new ConfigurationDataSet, so each call costs a full
            // XML parse and returns an independent copy.
            get { 
                
                var returnValue = new ConfigurationDataSet();
                ReadDataSet(returnValue);
                return returnValue;
            }
        }
    }
}
