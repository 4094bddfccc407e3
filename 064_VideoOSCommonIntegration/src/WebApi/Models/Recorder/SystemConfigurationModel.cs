/*
 * Carries a ConfigurationDataSet in the DataSetWithVersionDto base, plus a call context and token.
 * The data-set constructor stores it through WriteDataSet, and CompileDataSet rebuilds a fresh
 * ConfigurationDataSet through ReadDataSet on each call. Under DataContract, only members marked
 * DataMember take part in data contract serialization.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Communication;

namespace VideoOS.Common.Integration.WebApi.Models.Recorder
{
    [Serializable]
    [DataContract]
    public sealed class SystemConfigurationModel : DataSetWithVersionDto
    {
        public SystemConfigurationModel()
        { }

        public SystemConfigurationModel(ConfigurationDataSet dataSet)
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
        [Required]
        public CommunicationCallContextDto CallContext { get; set; }

        [DataMember]
        [RequiredNonemptyGuid]
        public Guid Token { get; set; }
    }
}
