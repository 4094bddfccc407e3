/*
 * Represents a repository that arrives as UnknownRepositoryData. It is built through the
 * Repository constructor only, and it has no contract of its own to send back to a client.
 */
using System;
using VideoOS.EventServer.GisMap.BusinessObjects.Attributes;
using VideoOS.EventServer.GisMap.BusinessObjects.Maps;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Repository;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Repositories
{
    [DatagramAttribute(typeof(UnknownRepositoryData))]
    public class UnknownRepository : Repository, Interfaces.IUnknownObject
    {
        #region Constructors

        /// <summary>
        /// No property map is registered at this level, so only Repository's registration runs.
        /// </summary>
        public UnknownRepository()
        {
            
        }

        public UnknownRepository(UnknownRepositoryData repository) : base(repository)
        {
        }

        /// <summary>
        /// Every read throws, so this repository can never be converted for a client.
        /// </summary>
        public override RepositoryData WcfObject
        {
            get
            {
                // Make sure we cant return anything


                throw new InvalidOperationException("This method should never be called, never return an unknown map to a client");
            }
        }

        #endregion Constructors
    }
}
