/*
 * Wraps a SecurityDataSet as DiffGram XML through the base class's WriteDataSet and ReadDataSet.
 */
using System;
using VideoOS.Common.Integration.Security;

namespace VideoOS.Common.Integration.Communication
{
    /// <summary>
    /// The security configuration as a DataSet with version
    /// </summary>
    [Serializable]
    public sealed class SecurityConfigurationDto : DataSetWithVersionDto
    {
        public SecurityConfigurationDto(SecurityDataSet dataSet)
        {
            WriteDataSet(dataSet);
        }

        /// <summary>
        /// Each read builds a new SecurityDataSet, so edits to the returned set are never stored
        /// back.
        /// </summary>
        public SecurityDataSet DataSet
        {
            get {
                var returnValue = new SecurityDataSet();
                ReadDataSet(returnValue);
                return returnValue;
            }
        }
    }
}
