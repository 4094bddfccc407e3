/*
 * Holds a source's Guid, name and password, set by the constructor and changeable later through
 * the properties. OpenProjectInfo.PasswordSourceInfos stores these entries under a Guid key.
 */
using System;

namespace VideoOS.UI.Common.Forms
{
    public class PasswordSourceInfo
    {

        #region Protected members

        // Data
        protected Guid _sourceId;
        protected string _sourceName;
        protected string _sourcePassword;

        #endregion

        public PasswordSourceInfo(Guid sourceId, string sourceName, string sourcePassword)
        {
            _sourceId = sourceId;
            _sourceName = sourceName;
            _sourcePassword = sourcePassword;
        }

        /// <summary>
        /// The properties are virtual and the fields protected, so a subclass can override access
        /// while reading the same backing fields. Nothing here ties SourceId to the key the entry
        /// is stored under in OpenProjectInfo.
        /// </summary>
        public virtual Guid SourceId
        {
            get
            {
                return _sourceId;
            }
            set
            {
                _sourceId = value;
            }
        }
        public virtual string SourceName
        {
            get
            {
                return _sourceName;
            }
            set
            {
                _sourceName = value;
            }
        }
        public virtual string SourcePassword
        {
            get
            {
                return _sourcePassword;
            }
            set
            {
                _sourcePassword = value;
            }
        }
    }
}
