using System;
using System.Linq;
using VideoOS.Platform.AccessControl.Internal.Providers;
using VideoOS.Platform.AccessControl.Internal.Providers.Strategies;
using VideoOS.Platform.AccessControl.Internal.Util;
using VideoOS.Platform.Messaging;

namespace VideoOS.Platform.AccessControl.Internal
{
    /// <summary>
    /// Base abstract category
    /// </summary>
    public abstract class Category
    {
        /// <summary>
        /// Internal constructor keeps the category kinds limited to the built-in, plug-in and
        /// user-defined subclasses in this assembly.
        /// </summary>
        internal Category(Guid id, string name, Type accessControlType)
        {
            Id = id;
            Name = name;
            AccessControlType = accessControlType;
        }

        /// <summary>
        /// Categorie id
        /// </summary>
        public Guid Id { get; private set; }

        /// <summary>
        /// Name of category
        /// </summary>
        public string Name { get; protected set; }

        /// <summary>
        /// Type that this category is valid for @sa AccessControlStateType, AccessControlCommandType, AccessControlEventType, AccessControlServer amd AccessControlUnit
        /// </summary>
        public Type AccessControlType { get; private set; }

        /// <summary>
        /// Gets a string that represents Category
        /// </summary>
        /// <returns>Category name</returns>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Equality and hashing use only Id, so two categories with different names or target types
        /// but the same id count as equal in sets and dictionaries.
        /// </summary>
        public override bool Equals(object obj)
        {
            var category = obj as Category;
            if (category != null)
                return category.Id.Equals(Id);

            return false;
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }

    /// <summary>
    /// BuiltIn category
    /// </summary>
    public class BuiltInCategory : Category
    {
        /// <summary>
        /// Get all built in categories
        /// </summary>
        /// <param name="builtInId">The id of the category</param>
        /// <param name="accessControlType">The target type of the category</param>
        /// <returns></returns>
        internal static BuiltInCategory[] BuiltInCategories(string builtInId, Type accessControlType) =>
            GuidProvider.Instance.GuidProviderStrategies.Select(gps => new BuiltInCategory(builtInId, accessControlType, gps)).ToArray();

        /// <summary>
        /// Creates a BuiltInCategory with the specified builtInId.
        /// </summary>
        /// <param name="builtInId">The id of the category</param>
        /// <param name="accessControlType">The target type of the category</param>
        /// <returns></returns>
        internal BuiltInCategory(string builtInId, Type accessControlType) : base(CreateCategoryId(builtInId, new Sha1ProviderStrategy()), DisplayTextHelper.GetBuiltInDisplayName(builtInId, ""), accessControlType)
        {
            // The single-strategy constructor always uses SHA-1, so its id equals the one from the
            // SHA-1 entry of BuiltInCategories.
            BuiltInId = builtInId;
        }

        /// <summary>
        /// Creates a BuiltInCategory with the specified builtInId and custom <see cref="IGuidProviderStrategy"/>
        /// </summary>
        /// <param name="builtInId">The id of the category</param>
        /// <param name="accessControlType">The target type of the category</param>
        /// <param name="guidProviderStrategy">An instance of a <see cref="IGuidProviderStrategy"/></param>
        /// <returns></returns>
        internal BuiltInCategory(string builtInId, Type accessControlType, IGuidProviderStrategy guidProviderStrategy) : base(CreateCategoryId(builtInId, guidProviderStrategy), DisplayTextHelper.GetBuiltInDisplayName(builtInId, ""), accessControlType)
        {
            BuiltInId = builtInId;
        }

        /// <summary>
        /// Gets the id identifying this category type
        /// </summary>
        public string BuiltInId { get; private set; }

        /// <summary>
        /// Built-in ids are derived under Guid.Empty as namespace, keeping them stable across
        /// installations and separate from plug-in ids derived under a plug-in id.
        /// </summary>
        internal static Guid CreateCategoryId(string builtInId, IGuidProviderStrategy guidProviderStrategy) => guidProviderStrategy.Create(Guid.Empty, builtInId);
    }

    /// <summary>
    /// Plugin category
    /// </summary>
    public class PluginCategory : Category
    {
        /// <summary>
        /// Get all plugin categories
        /// </summary>
        /// <param name="accessControlPluginId">The access control plugin id</param>
        /// <param name="externalId">The plugin external id</param>
        /// <param name="name">The category name</param>
        /// <param name="accessControlType">The target type of the category</param>
        /// <returns></returns>
        public static PluginCategory[] GetPluginCategories(Guid accessControlPluginId, string externalId, string name, Type accessControlType)
        {
            // As with built-in categories, one entry per id strategy, so a plug-in category can be
            // matched whichever strategy produced its stored id.
            return GuidProvider.Instance.GuidProviderStrategies.Select(gps => new PluginCategory(accessControlPluginId, externalId, name, accessControlType, gps)).ToArray();
        }

        /// <summary>
        /// Creates a PluginCategory
        /// </summary>
        /// <param name="accessControlPluginId">The access control plugin id</param>
        /// <param name="externalId">The plugin external id</param>
        /// <param name="name">The category name</param>
        /// <param name="accessControlType">The target type of the category</param>
        /// <param name="guidProviderStrategy">An instance of a <see cref="IGuidProviderStrategy"/></param>
        /// <returns></returns>
        public PluginCategory(Guid accessControlPluginId, string externalId, string name, Type accessControlType, IGuidProviderStrategy guidProviderStrategy) : base(CreateCategoryId(accessControlPluginId, externalId, guidProviderStrategy), name, accessControlType)
        {
            AccessControlPluginId = accessControlPluginId;
            ExternalId = externalId;
        }

        /// <summary>
        /// Creates a PluginCategory
        /// </summary>
        /// <param name="accessControlPluginId">The access control plugin id</param>
        /// <param name="externalId">The plugin category id</param>
        /// <param name="name">The category name</param>
        /// <param name="accessControlType">The target type of the category</param>
        /// <returns></returns>
        public PluginCategory(Guid accessControlPluginId, string externalId, string name, Type accessControlType) : base(CreateCategoryId(accessControlPluginId, externalId, new Sha1ProviderStrategy()), name, accessControlType)
        {
            // Defaults to SHA-1; the id is derived from plug-in id and external id, so renaming
            // the category keeps its id, while changing either input yields a new category.
            AccessControlPluginId = accessControlPluginId;
            ExternalId = externalId;
        }

        /// <summary>
        /// The plugin id of the plugin that the category belongs to
        /// </summary>
        public Guid AccessControlPluginId { get; private set; }

        /// <summary>
        /// The plugins external id
        /// </summary>
        internal string ExternalId { get; private set; }

        /// <summary>
        /// The same external id under two plug-ins gives different ids because the plug-in id acts
        /// as namespace.
        /// </summary>
        internal static Guid CreateCategoryId(Guid accessControlPluginId, string externalId, IGuidProviderStrategy guidProviderStrategy) => guidProviderStrategy.Create(accessControlPluginId, externalId);
    }

    /// <summary>
    /// User Defined category
    /// </summary>
    public class UserDefinedCategory : Category
    {
        /// <summary>
        /// Create user defined category
        /// </summary>
        /// <param name="id">The id</param>
        /// <param name="name">Name of the category</param>
        /// <param name="accessControlType">The target type of the category</param>
        public UserDefinedCategory(Guid id, string name, Type accessControlType) : base(id, name, accessControlType)
        {
        }

        /// <summary>
        /// Update the name of the category
        /// </summary>
        /// <param name="name">The category new name</param>
        public void UpdateName(string name)
        {
            // Only the name is mutable; the id stays fixed, so equality and hashing are unaffected
            // by a rename.
            Name = name;
        }
    }
}
