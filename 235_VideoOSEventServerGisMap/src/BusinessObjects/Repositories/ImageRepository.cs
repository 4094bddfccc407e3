/*
 * Converts an image file repository to and from ImageRepositoryData. Building it runs the
 * Repository and FileRepository constructors first, and then this level adds its own property map
 * and copied members. WcfObject creates an image contract and passes it through the override
 * chain. Repository fills the common members, FileRepository fills the file names and paths, and
 * this class fills the rest.
 */
using VideoOS.EventServer.GisMap.BusinessObjects.Attributes;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Repository;
using VideoOS.GisMapSharedData.Utilities;
using System;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Repositories
{
    [DatabaseTypeName("ImageRepository")]
    [DatagramAttribute(typeof(ImageRepositoryData))]
    public class ImageRepository : FileRepository
    {
        #region Constructors


        /// <summary>
        /// The base constructors have already registered the Repository and FileRepository maps by
        /// the time this line runs.
        /// </summary>
        public ImageRepository()
        {
            CopyPropertyHelper.AddPropertyMap<ImageRepository, ImageRepositoryData>();
        }

        /// <summary>
        /// Create an ImageRepository object from a received client side repository
        /// </summary>
        /// <param name="repository">Client side repository</param>
        public ImageRepository(ImageRepositoryData repository) : base(repository)
        {
            if (repository == null)
            {
                throw new ArgumentNullException(nameof(repository));
            }

            CopyPropertyHelper.AddPropertyMap<ImageRepository, ImageRepositoryData>();
            CopyPropertyHelper.CopyMatchingProperties<ImageRepositoryData, ImageRepository>(repository, this);
        }

        #endregion Constructors

        #region WcfClient

        protected override void WcfObjectCopyData(RepositoryData repository)
        {
            base.WcfObjectCopyData(repository);
            // WcfObject passes an ImageRepositoryData, so this cast succeeds when the call comes
            // from that getter.
            var image = repository as ImageRepositoryData;
            CopyPropertyHelper.CopyMatchingProperties<ImageRepository, ImageRepositoryData>(this, image);
        }

        /// <summary>
        /// Get this object on a format that can be sent to a client
        /// </summary>
        public override RepositoryData WcfObject 
        {
            get
            {
                // The image contract is created here, so the copy chain can write members of all
                // three levels into it.
                var repository = new ImageRepositoryData();
                
                WcfObjectCopyData(repository);
                return repository;
            }
            
        }
        #endregion WcfClient
    }
}
