using VideoOS.Common.SharedComponent.ViewHandlingInterfaces;
using VideoOS.Management.Client;

namespace VideoOS.Common.SharedComponent.Vmo
{
    /// <summary>
    /// Implementation of ICustomProperty for a VMO tree
    /// </summary>
    public class VmoICustomProperty : ICustomProperty
    {
        /// <summary>
        /// Every property and method forwards straight to this instance, so this wrapper holds no
        /// state of its own.
        /// </summary>
        private CustomProperty _customProperty;

        /// <summary>
        /// Constructor for the implementation class
        /// </summary>
        /// <param name="customProperty">CustomProperty from the VMO tree</param>
        public VmoICustomProperty(CustomProperty customProperty)
        {
            _customProperty = customProperty;
        }

        /// <summary>
        /// Key for the arbitrary property
        /// </summary>
        public string Key
        {
            get { return _customProperty.Name; }
            // Renaming the key changes only the local object until Update or Create sends it to
            // the server.
            set { _customProperty.Name = value; }
        }

        /// <summary>
        /// Value for the arbitrary property
        /// </summary>
        public string Value
        {
            get { return _customProperty.Value; }
            set { _customProperty.Value = value; }
        }

        /// <summary>
        /// Update this object on the server identified by the Id already set
        /// </summary>
        public void Update()
        {
            // Update changes an existing server object, whereas Create adds a new one; using the
            // wrong one for the object's state is the caller's responsibility.
            _customProperty.Update();
        }


        /// <summary>
        /// Delete this object from the server
        /// </summary>
        public void Delete()
        {
            _customProperty.Delete();
        }

        /// <summary>
        /// Add this object to the server system (compare Update())
        /// </summary>
        public void Create()
        {
            _customProperty.Create();
        }
    }
}
