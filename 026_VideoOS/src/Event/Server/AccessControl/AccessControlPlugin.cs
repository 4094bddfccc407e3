/*
 * Wraps a loaded access control plugin wrapper and passes its identity, version, system creation
 * and property validation straight through. The property definitions are fetched once, at
 * construction, and cached.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform.AccessControl.Internal.PluginWrappers;
using VideoOS.Platform.AccessControl.Plugin;

namespace VideoOS.Event.Server.AccessControl
{
    internal class AccessControlPlugin
    {
        private readonly ACPluginWrapper _acPluginWrapper;

        private IEnumerable<ACPropertyDefinition> _acPropertyDefinitions;

        internal AccessControlPlugin(ACPluginWrapper acPluginWrapper)
        {
            _acPluginWrapper = acPluginWrapper;
            // Definitions are fetched only here, so later changes in the wrapper are not seen. A
            // null result is replaced by an empty array, so callers can enumerate
            // PropertyDefinitions without a null check.
            _acPropertyDefinitions = acPluginWrapper.GetPropertyDefinitions();
            if (_acPropertyDefinitions == null)
                _acPropertyDefinitions = new ACPropertyDefinition[0];
        }
        public Guid Id => _acPluginWrapper.Id;

        public string Name => _acPluginWrapper.Name;

        public Version Version => _acPluginWrapper.Version;

        public string VersionText => _acPluginWrapper.VersionText;

        public IEnumerable<ACPropertyDefinition> PropertyDefinitions => _acPropertyDefinitions;

        internal ACSystemWrapper GenerateAccessControlSystem()
        {
            return _acPluginWrapper.GenerateAccessControlSystem();
        }

        internal ACPropertyValidationResult ValidateProperties(IEnumerable<ACProperty> acProperties)
        {
            return _acPluginWrapper.ValidateProperties(acProperties);
        }
    }
}
