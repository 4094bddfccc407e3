/*
 * Base for the custom properties API: it holds an ICustomPropertiesRepository, leaves the four
 * read and write operations and both path checks to subclasses, and refuses InvokeMethod. When no
 * repository is given, the nested DefaultRepository singleton is used. It forwards property reads,
 * updates and deletes to CustomProperty and resolves ids against devices first and hardware
 * second.
 */
using System;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Common;
using VideoOS.WebService.Common;

namespace VideoOS.Management.Server.ConfigurationApi
{
    internal abstract class CustomPropertiesConfigurationApiObjectBase : ConfigurationApiBase, IConfigurationApiSupport
    {
        /// <summary>
        /// Provides default <see cref="ICustomPropertiesRepository"/> used by <see cref="CustomPropertiesConfigurationApiObjectBase"/> and providing connection with Management Server.
        /// </summary>
        private class DefaultRepository : ICustomPropertiesRepository
        {
            /// <summary>
            /// The private constructor leaves Instance as the only DefaultRepository.
            /// </summary>
            private DefaultRepository() { }

            public CustomProperty[] GetCustomProperties(IGeminiRequestContext requestContext, string objectId)
            {
                return CustomProperty.GetCustomProperties(requestContext, objectId);
            }

            public void UpdateCustomProperties(IGeminiRequestContext requestContext, string objectId, CustomProperty[] customPropertyArray)
            {
                CustomProperty.UpdateCustomProperties(requestContext, objectId, customPropertyArray);
            }

            public void DeleteCustomProperty(IGeminiRequestContext requestContext, string objectId, string name)
            {
                CustomProperty.DeleteCustomProperty(requestContext, objectId, name);
            }

            /// <summary>
            /// An id exists if it is a device or, failing that, a hardware entry; false means
            /// neither store knows it.
            /// </summary>
            public bool DeviceExists(IGeminiRequestContext requestContext, string deviceId)
            {
                // cameras, microphones, speakers, I/O devices or metadata devices
                if (Device.DeviceExists(requestContext, deviceId))
                {
                    return true;
                }

                // hardware
                if (Hardware.HardwareExists(requestContext, deviceId))
                {
                    return true;
                }

                return false;
            }

            public string GetDeviceType(IGeminiRequestContext requestContext, string deviceId)
            {
                // cameras, microphones, speakers, I/O devices or metadata devices
                var device = Device.QueryDeviceById(requestContext, deviceId);
                // Device types map to the item-type names used in configuration paths; inputs are
                // named InputEvent rather than Input, and any type not listed throws
                // ArgumentException naming the type.
                if (device != null)
                {
                    switch (device.DeviceType)
                    {
                        case Management.Common.DeviceType.Camera:
                            return "Camera";
                        
                        case Management.Common.DeviceType.Metadata:
                            return "Metadata";

                        case Management.Common.DeviceType.Microphone:
                            return "Microphone";
                        
                        case Management.Common.DeviceType.Speaker:
                            return "Speaker";
                        
                        case Management.Common.DeviceType.Output:
                            return "Output";
                        
                        case Management.Common.DeviceType.Input:
                            return "InputEvent";
                        
                        default:
                            throw new ArgumentException("Device type could not be identified for type:" + device.DeviceType, nameof(deviceId));
                    }
                }

                // hardware
                var hw = Hardware.QueryHardwareById(requestContext, deviceId);
                // Hardware is queried only when no device matches; an id found in neither store
                // throws ArgumentException instead of returning null, which the custom properties
                // API avoids by checking existence first.
                if (hw != null)
                {
                    return "Hardware";
                }

                throw new ArgumentException("Device type could not be identified", nameof(deviceId));
            }

            public static ICustomPropertiesRepository Instance { get; } = new DefaultRepository();
        }

        protected ICustomPropertiesRepository Repository { get; }

        protected CustomPropertiesConfigurationApiObjectBase(ICustomPropertiesRepository repository)
        {
            // A null repository falls back to the shared default, so Repository is never null
            // after construction.
            Repository = repository ?? DefaultRepository.Instance;
        }

        public abstract ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath);

        public abstract ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath);

        public abstract ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path);

        public abstract ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path);

        #region IConfigurationApiSupport implementation not required by CustomProperties

        public ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath, string methodId)
        {
            // This is not virtual, so every subclass refuses method calls in the same way.
            throw new NotSupportedException();
        }

        #endregion IConfigurationApiSupport

        /// <summary>
        /// The path check receives the request context so implementations can test existence; the
        /// parent path check gets none and can only look at the path's form.
        /// </summary>
        protected abstract void ThrowIfPathInvalid(ConfigurationItemPath path, IGeminiRequestContext requestContext);
        protected abstract void ThrowIfParentPathInvalid(ConfigurationItemPath path);

        protected static void ParamNullCheck(object param, string name)
        {
            if (param != null)
            {
                return;
            }

            // A null name becomes an empty string before the exception is built.
            throw new ArgumentNullException(name ?? string.Empty);
        }
    }
}
