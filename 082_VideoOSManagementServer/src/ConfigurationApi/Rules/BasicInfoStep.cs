using System;
using System.Collections.Generic;
using VideoOS.Common.Integration;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.ConfigurationApi.Rules;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Definitions;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;
using VideoOS.Management.Server.ConfigurationApi.Rules.Methods;

namespace VideoOS.Management.Server.ConfigurationApi.Rules
{
    // Handles the step where basic information is set
    internal class BasicInfoStep : IWizardStep
    {
        private const string NamePropertyKey = "Name";
        private const string DescriptionPropertyKey = "Description";

        // Checks that all the required information has been filled in
        public bool IsComplete(IGeminiRequestContext requestContext, ConfigurationItem item)
        {
            // The name must have a value, but the description only needs to exist, so an empty
            // description is accepted.
            return item.IsPropertyValuePresent(NamePropertyKey) &&
               item.IsPropertyPresent(DescriptionPropertyKey);
        }

        // Gets the current properties and doesnt return anything for lastPropertyKey since the basic info step cant have parameters
        public List<Property> GetCurrentProperties(IGeminiRequestContext requestContext, ConfigurationItem item, out string lastPropertyKey)
        {
            // We need to return at least the basic info properties since otherwise
            // the CreateItem or UpdateItem will fail (can't remove properties).
            var properties = new List<Property>();
            // Null here, not "", because this step has no parameter keys to resume from.
            lastPropertyKey = null;

            // Each property is returned only if the item already has it, so a new item yields an
            // empty list.
            if (item.TryGetProperty("Id", out Guid value))
                properties.Add(GeneralPropertyDefinitions.GetIdPropertyGuid(value));

            if (item.TryGetProperty(NamePropertyKey, out string value2))
                properties.Add(GeneralPropertyDefinitions.GetNameProperty(value2));

            if (item.TryGetProperty(DescriptionPropertyKey, out value2))
                properties.Add(GeneralPropertyDefinitions.GetDescriptionProperty(value2));

            return properties;
        }

        // Gets the next properties which in the basic information case returns it self since its the next properties it wants to display anyway
        // if nothing has been filled in
        public List<Property> GetNextProperties(IGeminiRequestContext requestContext, ConfigurationItem item, string lastPropertyKey)
        {
            var properties = new List<Property>();

            // Only properties that are fully absent are offered; an existing empty name is not
            // offered again, so IsComplete stays false until it gets a value.
            if (!item.IsPropertyPresent(NamePropertyKey))
                properties.Add(GeneralPropertyDefinitions.GetNameProperty(string.Empty));

            if (!item.IsPropertyPresent(DescriptionPropertyKey))
                properties.Add(GeneralPropertyDefinitions.GetDescriptionProperty(string.Empty));

            return properties;
        }
    }
}
