/*
 * Versioned data set DTO for a hardware driver update: it is filled from a ConfigurationDataSet by
 * WriteDataSet and read back into a new one by CompileDataSet through ReadDataSet. It adds only a
 * Token, a data member marked RequiredNonemptyGuid, which it declares itself because it does not
 * derive from CommandModelBase.
 */
using System;
using System.Runtime.Serialization;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    [Serializable]
    [DataContract]
    public class UpdateHardwareDriverModel : DataSetWithVersionDto
    {
        public UpdateHardwareDriverModel()
        {
        }

        public UpdateHardwareDriverModel(ConfigurationDataSet dataSet)
        {
            WriteDataSet(dataSet);
        }

        public ConfigurationDataSet CompileDataSet()
        {
            var dataSet = new ConfigurationDataSet();
            ReadDataSet(dataSet);
            return dataSet;
        }

        [DataMember]
        [RequiredNonemptyGuid]
        public Guid Token { get; set; }
    }
}
