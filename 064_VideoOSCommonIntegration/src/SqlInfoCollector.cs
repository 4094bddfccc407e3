/*
 * Stores a management server's identifier and name given at construction and hands them back
 * unchanged through the two methods of the info-collector interface.
 */
using System;


namespace VideoOS.Common.Integration
{
    internal class SqlInfoCollector:IInfoCollector
    {
        Guid _managementServerId;
        string _managementServerName;

        /// <summary>
        /// Arguments are stored without checks, so a null name is later returned as null.
        /// </summary>
        public SqlInfoCollector(Guid managementServerId, string managementServerName)
        {
            _managementServerId = managementServerId;
            _managementServerName = managementServerName;
        }

        public Guid ManagementServerId()
        {
            return _managementServerId;
        }

        public string ManagementServerName()
        {
            return _managementServerName;
        }
    }
}
