using VideoOS.GisMapSharedData.DataContracts.Repository;
using VideoOS.GisMapSharedData.Utilities;
using System;
using System.Collections.Generic;
using VideoOS.EventServer.GisMap.BusinessObjects.Attributes;
using VideoOS.GisMapSharedData.DataContracts;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Repositories
{
    /// <summary>
    /// Shared base for repositories backed by uploaded files. It holds the file names used to
    /// locate them in storage.
    /// </summary>
    public abstract class FileRepository : Repository
    {
        protected FileRepository()
        {
            CopyPropertyHelper.AddPropertyMap<FileRepository, FileRepositoryData>();
        }
        /// <summary>
        /// Create a FileRepository object from a received client side repository
        /// </summary>
        /// <param name="fileRepository">Client side repository</param>
        protected FileRepository(FileRepositoryData fileRepository) : base(fileRepository)
        {
            // Only reached after the Repository constructor has already used the argument.
            if (fileRepository == null)
            {
                throw new ArgumentNullException(nameof(fileRepository));
            }

            CopyPropertyHelper.AddPropertyMap<FileRepository, FileRepositoryData>();
            // Copies the file members after the Repository base has copied the common ones.
            CopyPropertyHelper.CopyMatchingProperties<FileRepositoryData, FileRepository>(fileRepository, this);
        }

        #region WcfClient

        protected override void WcfObjectCopyData(RepositoryData repository)
        {
            base.WcfObjectCopyData(repository);
            // A cast that is not file data gives null for this copy.
            var file = repository as FileRepositoryData;
            CopyPropertyHelper.CopyMatchingProperties<FileRepository, FileRepositoryData>(this, file);
        }

        /// <summary>
        /// The name of the primary file, used to find the right file in the storage
        /// </summary>
        [Property]
        public string PrimaryFileName { get; set; }

        /// <summary>
        /// List of all files connnected to this file repository
        /// </summary>
        [Property]
        public string[] FileNames { get; set; }

        /// <summary>
        /// Marked as a property, so it is listed and editable through the IProperties members like
        /// the other file fields.
        /// </summary>
        [Property]
        public string OriginalPath { get; set; }

        #endregion WcfClient

    }
}
