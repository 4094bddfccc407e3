/*
 * Converts a shape file repository to and from ShapeFileRepositoryData. The layering is the same
 * as for the other file repositories. The constructors register maps and copy members from
 * Repository through FileRepository to this class. Outgoing conversion creates the shape file
 * contract and lets each level of WcfObjectCopyData add its own members, with the base members
 * written first and the shape file members written last.
 */
using VideoOS.EventServer.GisMap.BusinessObjects.Attributes;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Repository;
using VideoOS.GisMapSharedData.Utilities;
using System;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Repositories
{
    [DatabaseTypeName("ShapeFileRepository")]
    [DatagramAttribute(typeof(ShapeFileRepositoryData))]
    public class ShapeFileRepository : FileRepository
    {
        #region Constructors


        /// <summary>
        /// Runs after the FileRepository and Repository constructors, so three property maps are
        /// registered in total.
        /// </summary>
        public ShapeFileRepository()
        {
            CopyPropertyHelper.AddPropertyMap<ShapeFileRepository, ShapeFileRepositoryData>();
        }

        /// <summary>
        /// Create an ShapeFileRepository object from a received client side repository
        /// </summary>
        /// <param name="shapeFileRepository">Client side repository</param>
        public ShapeFileRepository(ShapeFileRepositoryData shapeFileRepository) : base(shapeFileRepository)
        {
            if (shapeFileRepository == null)
            {
                throw new ArgumentNullException(nameof(shapeFileRepository));
            }

            // This registration is repeated in the copying constructor, so objects built from
            // client data are mapped too.
            CopyPropertyHelper.AddPropertyMap<ShapeFileRepository, ShapeFileRepositoryData>();
            CopyPropertyHelper.CopyMatchingProperties<ShapeFileRepositoryData, ShapeFileRepository>(shapeFileRepository, this);
        }

        #endregion Constructors

        #region WcfClient

        protected override void WcfObjectCopyData(RepositoryData repository)
        {
            base.WcfObjectCopyData(repository);
            // WcfObject passes a ShapeFileRepositoryData, so this cast succeeds when the call
            // comes from that getter.
            var image = repository as ShapeFileRepositoryData;
            CopyPropertyHelper.CopyMatchingProperties<ShapeFileRepository, ShapeFileRepositoryData>(this, image);
        }

        /// <summary>
        /// Get this object on a format that can be sent to a client
        /// </summary>
        public override RepositoryData WcfObject 
        {
            get
            {
                // Creating the shape file contract here lets every level's copy step fill it.
                var repository = new ShapeFileRepositoryData();
                WcfObjectCopyData(repository);
                return repository;
            }
            
        }
        #endregion WcfClient
    }
}
