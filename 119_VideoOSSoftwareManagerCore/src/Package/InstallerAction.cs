using System;

namespace VideoOS.SoftwareManager.Core.Package
{
    /// <summary>
    /// An installer action is something that the installer must perform before/after performing the main installation action.
    /// </summary>
    public abstract class InstallerAction
    {
        /// <summary>
        /// A public field, so the action type can change after construction despite the read-only
        /// Type property.
        /// </summary>
        public InstallerActionType _actionType;

        /// <summary>
        /// Base constructor for the InstallerAction object.
        /// </summary>
        /// <param name="actionType">The type of installer action.</param>
        public InstallerAction(InstallerActionType actionType)
        {
            _actionType = actionType;
        }

        /// <summary>
        /// Return the type of the installer action.
        /// </summary>
        public virtual InstallerActionType Type
        {
            get { return _actionType; }
        }
    }

    /// <summary>
    /// An installer action that handle services.
    /// </summary>
    public class InstallerServiceAction : InstallerAction
    {
        protected string _serviceName;

        /// <summary>
        /// Constructs the InstallerServiceAction object.
        /// </summary>
        /// <param name="actionType">The type of installer action.</param>
        /// <param name="serviceName">The name of the service.</param>
        public InstallerServiceAction(InstallerActionType actionType, string serviceName)
            : base(actionType)
        {
            _serviceName = serviceName;
        }

        /// <summary>
        /// Return the name of the service that this InstallerServiceAction handles.
        /// </summary>
        public virtual string ServiceName
        {
            get { return _serviceName; }
        }
    }
}
