/*
 * Reads whether the FIPS algorithm policy is enabled from the local machine registry through an
 * injected IRegistryService; the parameterless constructor supplies a default RegistryService.
 */
using System;
using System.Globalization;
using VideoOS.Common.EnvironmentServices;
using System.Runtime.CompilerServices;

namespace VideoOS.Utilities.Configuration
{
    public class RegistryConfiguration
    {
        private const string FipsAlgorithmPolicyKeyName =
            @"System\CurrentControlSet\Control\Lsa\FIPSAlgorithmPolicy";

        private readonly IRegistryService _registry;

        public RegistryConfiguration() : this(new RegistryService())
        {
        }

        public RegistryConfiguration(IRegistryService registry)
        {
            _registry = registry;
        }

        public bool IsFipsEnabled()
        {
            var key = _registry.LocalMachine.OpenSubKey(FipsAlgorithmPolicyKeyName);
            if (key == null)
            {
                throw new InvalidOperationException(FormattableString.Invariant($"Could not find the key {FipsAlgorithmPolicyKeyName}."));
            }

            // Convert.ToBoolean turns a null value into false and a nonzero integer into true.
            return Convert.ToBoolean(key.GetValue("Enabled"), CultureInfo.InvariantCulture);
        }
    }
}
