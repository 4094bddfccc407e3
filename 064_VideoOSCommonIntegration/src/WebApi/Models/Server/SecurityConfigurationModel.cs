using System;
using System.Runtime.Serialization;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Security;

namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    /// <summary>
    /// Data representation of <see cref="SecurityDataSet"/>
    /// </summary>
    [Serializable]
    [DataContract]
    public class SecurityConfigurationModel : DataSetWithVersionDto
    {
        /// <summary>
        /// Ctor
        /// </summary>
        public SecurityConfigurationModel()
        {
        }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="dataSet">dataSet to initialize from</param>
        public SecurityConfigurationModel(SecurityDataSet dataSet)
        {
            // The data set is written into the versioned base storage; the model keeps no
            // reference to the passed data set.
            WriteDataSet(dataSet);
        }

        /// <summary>
        /// Representation of the data related to SecurityConfiguration query.
        /// </summary>
        public SecurityDataSet DataSet
        {
            get
            {
                // Each read builds a new data set from storage, so changes to a returned set never
                // reach this model.
                SecurityDataSet dataSet = new SecurityDataSet();
                ReadDataSet(dataSet);

                return dataSet;
            }
        }
    }
}
