/*
 * Runs an ordered list of wizard steps as one rule wizard. IsComplete finds the first incomplete
 * step and keeps it as the current step. GetProperties then collects the filled properties of
 * every step up to and including that one, plus the next property from the current step. Because
 * of that, IsComplete should run before GetProperties on the same item.
 */
using System.Collections.Generic;
using VideoOS.ConfigurationAPI;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Methods
{
    internal class RuleWizardInfoProvider : IRuleWizardInfoProvider
    {
        private readonly List<IWizardStep> _steps;
        /// <summary>
        /// Null after IsComplete succeeds. In that case GetProperties lists every step's properties
        /// and offers no next one.
        /// </summary>
        private IWizardStep _currentStep;

        public RuleWizardInfoProvider(List<IWizardStep> steps)
        {
            _steps = steps;
        }

        public bool IsComplete(IGeminiRequestContext requestContext, ConfigurationItem item)
        {
            _currentStep = null;
            foreach (var step in _steps)
            {
                if (!step.IsComplete(requestContext, item))
                {
                    _currentStep = step;
                    return false;
                }
            }

            return true;
        }

        public Property[] GetProperties(IGeminiRequestContext requestContext, ConfigurationItem item)
        {
            var properties = new List<Property>();
            properties.AddRange(GetCurrentProperties(requestContext, item, out var lastPropertyKey));
            properties.AddRange(GetNextProperties(requestContext, item, lastPropertyKey));
            return properties.ToArray();
        }

        private List<Property> GetCurrentProperties(IGeminiRequestContext requestContext, ConfigurationItem item, out string lastPropertyKey)
        {
            lastPropertyKey = null;
            var properties = new List<Property>();
            foreach (var step in _steps)
            {
                // Each step overwrites lastPropertyKey, so it ends up holding the key reported by
                // the current step, or by the final step when none is current.
                properties.AddRange(step.GetCurrentProperties(requestContext, item, out lastPropertyKey));
                if (_currentStep == step)
                {
                    break;
                }
            }

            return properties;
        }

        private List<Property> GetNextProperties(IGeminiRequestContext requestContext, ConfigurationItem item, string lastPropertyKey)
        {
            if (_currentStep != null)
            {
                return _currentStep.GetNextProperties(requestContext, item, lastPropertyKey);
            }

            return new List<Property>();
        }
    }
}
