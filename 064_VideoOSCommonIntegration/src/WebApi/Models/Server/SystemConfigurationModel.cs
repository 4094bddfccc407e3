using System;
using System.Linq;
using System.Runtime.Serialization;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    /// <summary>
    /// Data representation of <see cref="ConfigurationDataSet"/>
    /// </summary>
    [Serializable]
    [DataContract]
    public class SystemConfigurationModel : DataSetWithVersionDto
    {
        /// <summary>
        /// Ctor
        /// </summary>
        public SystemConfigurationModel()
        {
        }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="dataSet">dataSet to initialize from</param>
        public SystemConfigurationModel(ConfigurationDataSet dataSet)
        {
            // The data set is written into the versioned base storage; the model keeps no
            // reference to the passed data set.
            WriteDataSet(dataSet);
        }

        /// <summary>
        /// Representation of the data related to SystemConfiguration query.
        /// </summary>
        public ConfigurationDataSet DataSet
        {
            get
            {
                // Each read builds a new data set, so callers should keep the result rather than
                // read the property repeatedly.
                ConfigurationDataSet dataSet = new ConfigurationDataSet();
                ReadDataSet(dataSet);

                return dataSet;
            }
        }
    }
}
