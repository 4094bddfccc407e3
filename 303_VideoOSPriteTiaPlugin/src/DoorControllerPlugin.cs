/*
 * Describes the door controller integration to the access control host. It supplies fixed identity
 * and version values, the configuration properties a user must enter, validation of those entries,
 * and a factory for the system object. Init fills the property definition list, and Close clears
 * all three lists. The Get methods therefore return whatever has been added since the last Init.
 * They hand out read-only wrappers over the live lists, not copies.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using VideoOS.Platform.AccessControl.Plugin;

namespace VideoOS.PriteTia.Plugin
{
    /// <summary>
    /// Main pluginclass, used to create <see cref="ACSystem"/>. See IPlugin in main SDK for details
    /// </summary>
    public class DoorControllerPlugin : ACPlugin
    {
        #region Private fields

        /// <summary>
        /// Filled by Init and emptied by Close.
        /// </summary>
        private List<ACPropertyDefinition> _propertyDefinitions = new List<ACPropertyDefinition>();
        private List<ACCategoryInfo> _categories = new List<ACCategoryInfo>();
        private List<ACIconInfo> _icons = new List<ACIconInfo>();

        #endregion

        #region IACPlugin interface implementation

        /// <inheritdoc />
        public override Guid Id => new Guid("94DCCF10-A86D-4543-B094-4B81E2D8F4E3");

        /// <inheritdoc />
        public override string Name => "PRITETIA Network Door Controller";

        /// <inheritdoc />
        public override Version Version => new Version("1.0.104.2");

        /// <inheritdoc />
        public override string VersionText
        {
            get
            {
                char suffix;
                // Legal characters for suffix: Lower-case letters a-z. No capital letters and no numbers. 
                if (int.TryParse("2", out int suffixNumber) && suffixNumber > 0 && suffixNumber < 27)
                {
                    // Numbers 1 to 26 map to the letters 'a' to 'z'. The literal 2 gives 'b', so
                    // the text is 1.0b. A value outside 1 to 26 drops the suffix and returns 1.0.
                    suffix = (char)('a' + suffixNumber - 1);
                    return $"1.0{suffix}";
                }
                return "1.0";
            }
        }

        /// <inheritdoc />
        public override Image Icon => null;


        /// <inheritdoc />
        public override void Init()
        {
            // All four properties are marked required. Port uses the integer type and Pass uses
            // the password string type; Address and User are plain strings.
            _propertyDefinitions.Add(
               new ACPropertyDefinition(
                       "Address",
                       StringResources.Address,
                       "",
                       ACImportance.Required,
                       true,
                       StringResources.AddressToolTip,
                       "StringType",
                       Properties.Empty));

            _propertyDefinitions.Add(
                new ACPropertyDefinition(
                        "Port",
                        StringResources.Port,
                        "80",
                        ACImportance.Required,
                        true,
                        StringResources.PortToolTip,
                        "IntType",
                        Properties.Empty));

            _propertyDefinitions.Add(
                new ACPropertyDefinition(
                        "User",
                        StringResources.UserName,
                        "root",
                        ACImportance.Required,
                        true,
                        StringResources.UserNameToolTip,
                        "StringType",
                        Properties.Empty));

            _propertyDefinitions.Add(
                new ACPropertyDefinition(
                        "Pass",
                        StringResources.Password,
                        "",
                        ACImportance.Required,
                        true,
                        StringResources.PasswordToolTip,
                        "PasswordStringType",
                        Properties.Empty));
        }

        /// <inheritdoc />
        public override void Close()
        {
            // Clearing lets a later Init start from empty instead of appending a second set of
            // definitions.
            _propertyDefinitions.Clear();
            _categories.Clear();
            _icons.Clear();
        }

        /// <inheritdoc />
        public override IEnumerable<ACIconInfo> GetIcons()
        {
            // AsReadOnly wraps the list, so a later Init or Close shows up through any enumerable
            // already handed out.
            return _icons.AsReadOnly();
        }

        /// <inheritdoc />
        public override IEnumerable<ACCategoryInfo> GetCategories()
        {
            return _categories.AsReadOnly();
        }

        /// <inheritdoc />
        public override IEnumerable<ACPropertyDefinition> GetPropertyDefinitions()
        {
            return _propertyDefinitions.AsReadOnly();
        }

        /// <inheritdoc />
        public override ACPropertyValidationResult ValidateProperties(IEnumerable<ACProperty> properties)
        {
            SystemConfig systemConfig;
            // The created configuration is discarded; only the validation result from TryCreate is
            // returned.
            return SystemConfig.TryCreate(properties, out systemConfig);
        }

        /// <inheritdoc />
        public override ACSystem GenerateAccessControlSystem()
        {
            // Each call returns a new system instance.
            return new DoorControllerSystem();
        }

        #endregion
    }
}
