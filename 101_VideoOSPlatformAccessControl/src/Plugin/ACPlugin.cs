using System;
using System.Collections.Generic;
using System.Drawing;
using VideoOS.Platform.AccessControl.Elements;

namespace VideoOS.Platform.AccessControl.Plugin
{
    /// <summary>
    /// Base class for Access Control plugin that defines types and a system.
    /// </summary>
    public abstract class ACPlugin
    {
        /// <summary>
        /// Gets the unique id of the Access Control plugin.
        /// This id must not change between versions of the Access Control plugin,
        /// and it must also be unique among other Access Control plugins.
        /// </summary>
        /// <value>
        /// The id.
        /// </value>
        public abstract Guid Id { get; }

        /// <summary>
        /// Gets the name of the Access Control plugin.
        /// The name may be used also when building a user interface.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public abstract string Name { get; }

        /// <summary>
        /// Gets the icon for the Access Control plugin.
        /// The icon may be used also when building a user interface.
        /// </summary>
        /// <value>
        /// The icon.
        /// </value>
        public abstract Image Icon { get; }

        /// <summary>
        /// Gets the version for the Access Control plugin.
        /// A recommendation is to use <see cref="System.Version.ToString(int)"/> with value 2 
        /// when building a user interface.
        /// </summary>
        /// <value>
        /// The version.
        /// </value>
        public abstract Version Version { get; }

        /// <summary>
        /// Gets the version text, if any, for the Access Control plugin.
        /// </summary>
        /// <value>
        /// The version text.
        /// </value>
        public abstract string VersionText { get; }

        #region Generation methods

        /// <summary>
        /// Initializes the Access Control plugin.
        /// </summary>
        public abstract void Init();

        /// <summary>
        /// Closes the Access Control plugin.
        /// </summary>
        public abstract void Close();

        /// <summary>
        /// Gets the icons defined by the Access Control plugin.
        /// </summary>
        /// <returns>A list of icons, each item identified by an icon key.</returns>
        public abstract IEnumerable<ACIconInfo> GetIcons();

        /// <summary>
        /// Gets the categories defined by the Access Control plugin.
        /// </summary>
        /// <returns>A list of categories that types can belong to.</returns>
        public abstract IEnumerable<ACCategoryInfo> GetCategories();
        
        /// <summary>
        /// Gets the property definitions that are used by the Access Control plugin.
        /// </summary>
        /// <returns>A list of types define which properties that can be used by instances.</returns>
        public abstract IEnumerable<ACPropertyDefinition> GetPropertyDefinitions();

        /// <summary>
        /// Generates the Access Control system.
        /// </summary>
        /// <returns>An instance of <see cref="ACSystem"/> that represents the Access Control system.</returns>
        public abstract ACSystem GenerateAccessControlSystem();

        #endregion

        /// <summary>
        /// Determines whether the specified properties are valid or not.
        /// </summary>
        /// <param name="properties">The properties.</param>
        /// <returns>An instance of <see cref="ACPropertyValidationResult"/> that represents the validation result.</returns>
        public abstract ACPropertyValidationResult ValidateProperties(IEnumerable<ACProperty> properties);
    }
}
