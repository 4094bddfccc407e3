/*
 * Converts a CAD file repository between the business object and CADRepositoryData. The
 * constructors run in order from Repository through FileRepository to this class. Each level
 * registers its own property map and copies its own members from the contract. Going out,
 * WcfObject creates the CAD contract, and the WcfObjectCopyData chain fills it from the Repository
 * members down to the CAD members.
 */
using VideoOS.EventServer.GisMap.BusinessObjects.Attributes;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Repository;
using VideoOS.GisMapSharedData.Utilities;
using System;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Repositories
{
    [DatabaseTypeName("CADRepository")]
    [DatagramAttribute(typeof(CADRepositoryData))]
    public class CADRepository : FileRepository
    {
        #region Constructors

        public CADRepository()
        {
            CopyPropertyHelper.AddPropertyMap<CADRepository, CADRepositoryData>();
        }

        /// <summary>
        /// Create a CAD repository object from a received client side repository
        /// </summary>
        /// <param name="cadRepository">Client side repository</param>
        public CADRepository(CADRepositoryData cadRepository) : base(cadRepository)
        {
            if (cadRepository == null)
            {
                throw new ArgumentNullException(nameof(cadRepository));
            }

            // This registration is made in both constructors, so either way of building the object
            // leaves the CAD pair mapped.
            CopyPropertyHelper.AddPropertyMap<CADRepository, CADRepositoryData>();
            CopyPropertyHelper.CopyMatchingProperties<CADRepositoryData, CADRepository>(cadRepository, this);
        }

        #endregion Constructors

        #region WcfClient

        protected override void WcfObjectCopyData(RepositoryData repository)
        {
            base.WcfObjectCopyData(repository);
            // The CAD WcfObject getter passes a CADRepositoryData, so this cast succeeds on that
            // path.
            var cad = repository as CADRepositoryData;
            CopyPropertyHelper.CopyMatchingProperties<CADRepository, CADRepositoryData>(this, cad);
        }

        /// <summary>
        /// Get this object on a format that can be sent to a client
        /// </summary>
        public override RepositoryData WcfObject
        {
            get
            {
                // The most derived contract is created first, so each level's copy step fills the
                // same object.
                var repository = new CADRepositoryData();
                WcfObjectCopyData(repository);
                return repository;
            }
        }

        #endregion WcfClient
    }
}
