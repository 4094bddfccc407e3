/*
 * Adapts a stored CustomProperty to the shared view-handling ICustomProperty interface. Key and
 * Value read and write the wrapped object's Name and Value in memory, and the persistence methods
 * send that object to the store under its ObjectId.
 */
using VideoOS.Common.Integration;
using VideoOS.Common.SharedComponent;
using VideoOS.Common.SharedComponent.ViewHandlingInterfaces;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Implements ICustomProperty.
    /// </summary>
    internal class ServerICustomProperty : ICustomProperty
    {

        private IGeminiRequestContext _requestContext;
        private CustomProperty _customProperty;

        #region ICustomProperty interface

        /// <summary>
        /// Setting Value or Key only changes the wrapped object; nothing is stored until Create or
        /// Update runs.
        /// </summary>
        public string Value
        {
            get
            {
                return _customProperty.Value;
            }
            set
            {
                _customProperty.Value = value;
            }
        }

        public string Key
        {
            get
            {
                return _customProperty.Name;
            }
            set
            {
                _customProperty.Name = value;
            }
        }

        public ServerICustomProperty(IGeminiRequestContext requestContext, CustomProperty customProperty)
        {
            _requestContext = requestContext;
            _customProperty = customProperty;
        }

        /// <summary>
        /// Create and Update make the same call with a one-element array, so they behave
        /// identically here.
        /// </summary>
        public void Create()
        {
            CustomProperty.UpdateCustomProperties(_requestContext, _customProperty.ObjectId, new CustomProperty[] { _customProperty });
        }

        /// <summary>
        /// Deletion is by ObjectId and Name, so a Key changed since loading deletes under the new
        /// name.
        /// </summary>
        public void Delete()
        {
            CustomProperty.DeleteCustomProperty(_requestContext, _customProperty.ObjectId, _customProperty.Name);
        }

        public void Update()
        {
            CustomProperty.UpdateCustomProperties(_requestContext, _customProperty.ObjectId, new CustomProperty[] { _customProperty });
        }
        #endregion
    }
}
