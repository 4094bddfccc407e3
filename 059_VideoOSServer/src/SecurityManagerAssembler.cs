/*
 * Loads a SecurityDataSet from the server's data layer, selected by recorder, role or table names,
 * and wraps it in a transfer object; each method does one load and one wrap and keeps no state.
 */
using System;

using VideoOS.Common.Integration.Command;
using static VideoOS.Common.Integration.Data;
using VideoOS.Common.Integration.Security;
using VideoOS.Common.Integration.Communication;

namespace VideoOS.Server
{
    internal static class SecurityManagerAssembler
    {
        /// <summary>
        /// Unlike the role and table variants, the recorder variant wraps its data set in a
        /// SecurityConfigurationDto.
        /// </summary>
        internal static SecurityConfigurationDto CreateDataSetWithVersionDto(Guid recorderId, Server server)
        {
            SecurityDataSet dataset = server.Data.LoadSecurityDataSetByRecorder(recorderId);
            return new SecurityConfigurationDto(dataset);
        }

        internal static SecurityManagerDataTransferObject CreateDtoByRole(Guid roleId, Server server)
        {
            SecurityDataSet dataset = server.Data.LoadSecurityDataSetByRole(roleId);
            return new SecurityManagerDataTransferObject(dataset);
        }

        internal static SecurityManagerDataTransferObject CreateDtoByTabels(string[] tableNames, Server server)
        {
            SecurityDataSet dataset = server.Data.LoadSecurityDataSetTables(tableNames);
            return new SecurityManagerDataTransferObject(dataset);
        }
    }
}
