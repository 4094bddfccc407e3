/*
 * Carries a SecurityDataSet in the DataSetWithVersionDto base, plus a call context and token. The
 * data-set constructor fills the base through WriteDataSet. CompileDataSet builds a new
 * SecurityDataSet and fills it through ReadDataSet, so each call returns a separate instance.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Security;

namespace VideoOS.Common.Integration.WebApi.Models.Recorder
{
    public sealed class SecurityConfigurationModel : DataSetWithVersionDto
    {
        public SecurityConfigurationModel()
        { }

        public SecurityConfigurationModel(SecurityDataSet dataSet)
        {
            WriteDataSet(dataSet);
        }

        public SecurityDataSet CompileDataSet()
        {
            var dataSet = new SecurityDataSet();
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
