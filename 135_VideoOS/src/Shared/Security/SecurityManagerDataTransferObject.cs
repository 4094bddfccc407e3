using System;
using VideoOS.Shared.Security.DataSet;

namespace VideoOS.Shared.Security
{
    /// <summary>
    /// DTO for communication with the SecurityManager. 
    /// </summary>
    [Serializable]
    public class SecurityManagerDataTransferObject
    {
        /// <summary>
        /// Runtime serialization writes these private fields, so renaming or retyping them changes
        /// the package sent between computers.
        /// </summary>
        private Version _version;
        private SecurityDataset _ds;

        ///<summary>
        ///Constructor
        /// </summary>
        public SecurityManagerDataTransferObject(VideoOS.Shared.Security.DataSet.SecurityDataset ds)
        {
            _version = new Version(1, 0, 0, 0);
            _ds = ds;
        }
        /// <summary>
        /// The dataset associated with this DTO
        /// </summary>
        public SecurityDataset DataSet
        {
            get
            {
                return _ds;
            }
        }
        /// <summary>
        /// The Version of the communication
        /// </summary>
        public Version Version
        {
            get
            {
                return _version;
            }
        }
    }
}
