/*
 * Builds the schema that describes two-step verification settings as single values, arrays and
 * per-id groups. The constructor loads verification providers with MEF from the plugin folder.
 * Each provider's own schema is placed between the fixed entries. The constructor also builds a
 * lookup from provider name to display name, which renders the provider chosen for each user.
 * Everything is computed once in the constructor and exposed through read-only properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using VideoOS.Mobile.Administrator.Admin.Mobile.TwoStepsVerification;
using VideoOS.Mobile.Mappings;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.TwoStepsVerification.Common;
using VideoOS.Mobile.Utilities;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.DrarivelSettings
{
    public class TwoStepsVerificationSettings : IPropertiesSchema
    {
        public IEnumerable<Mapping> SingleProperties { get; }

        public IEnumerable<ArrayMapping> ArrayProperties { get; }

        public IEnumerable<IdGroupMapping> IdGroupProperties { get; }

        public TwoStepsVerificationSettings()
        {
            // Localized text for each token symbol flag, used to render the code character
            // composition setting.
            var tokenSymbolFlagsResources = new Dictionary<TokenSymbolsFlags, string>
            {
                [TokenSymbolsFlags.CapitalLetters] = TwoStepsVerificationUserControlLocalization.CapsLatin,
                [TokenSymbolsFlags.SmallLetters] = TwoStepsVerificationUserControlLocalization.SmallLatin,
                [TokenSymbolsFlags.Digits] = TwoStepsVerificationUserControlLocalization.Digits,
                [TokenSymbolsFlags.Symbols] = TwoStepsVerificationUserControlLocalization.SpecialSymbols
            };

            var container = new CompositionContainer(new DirectoryCatalog(
                TwoStepsVerificationConsts.PluginFolder,
                TwoStepsVerificationConsts.PluginSeachPattern));
            // Registers a null Action<string> under the "MessageBoxHandler" contract so that
            // plugin parts importing that contract can still be composed.
            AttributedModelServices.ComposeExportedValue<Action<string>>(container, "MessageBoxHandler", null);
            // The result is enumerated several times below, so every provider's schema contributes
            // to each of the three lists in the same provider order.
            IEnumerable<ITwoStepsVerificationProvider> providers =
                container.GetExportedValues<ITwoStepsVerificationProvider>() ??
                Enumerable.Empty<ITwoStepsVerificationProvider>();

            // ToDictionary throws if two providers share a Name. The two Adds below throw if a
            // provider's Name equals either NoneProviderType description.
            var providerResources = providers.ToDictionary(p => p.Name, p => p.DisplayName);
            providerResources.Add(EnumsHelper.GetDescription(NoneProviderType.SkipVerification),
                TwoStepsVerificationUserControlLocalization.SkipVerivicationName);
            providerResources.Add(EnumsHelper.GetDescription(NoneProviderType.NoLogin),
                TwoStepsVerificationUserControlLocalization.NoLoginName);

            // Order is fixed: the enable checkbox, then each provider's single properties, then
            // the shared timeout and token settings. The token timeout is stored in seconds and
            // shown in minutes, so "90" renders as 1.5 minutes; a non-numeric value makes
            // Convert.ToInt32 throw.
            SingleProperties = new[]
                {
                    new Mapping(
                        TwoStepsVerificationUserControlLocalization.EnableTwoStesVerification,
                        "TwoStepsVerificationEnabled",
                        MobileParamMappers.CheckboxMapper)
                }
                .Concat(providers.SelectMany(p => p.PropertiesSchema?.SingleProperties ?? Enumerable.Empty<Mapping>()))
                .Concat(new[]
                {
                    new Mapping(
                        TwoStepsVerificationUserControlViewModel.ReconnectionTimeoutText,
                        "TwoStepsVerificationSessionTimeOut"),
                    new Mapping(
                        TwoStepsVerificationUserControlViewModel.CodeExpiresAfterText,
                        "TwoStepsVerificationTokenTimeoutSec", (_, __, value) =>
                            TimeSpan.FromSeconds(Convert.ToInt32(value)).TotalMinutes.ToString()),
                    new Mapping(
                        TwoStepsVerificationUserControlViewModel.CodeEntryAttemptsText,
                        "TwoStepsVerificationSessionNumTries"),
                    new Mapping(
                        TwoStepsVerificationUserControlViewModel.CodeLengthText,
                        "TwoStepsVerificationTokenLength"),
                    new Mapping(
                        TwoStepsVerificationUserControlLocalization.CodeCharacterComposition,
                        "TwoStepsVerificationTokenSymbols", (_, __, value) =>
                        {
                            string result = string.Empty;
                            // A value that is not an integer renders as an empty string instead of
                            // throwing.
                            if (int.TryParse(value, out int intValue))
                            {
                                // Splits the stored bit mask into its flags and joins their
                                // localized names. A mask combining CapitalLetters and Digits
                                // shows as the capital-letters text, a comma and the digits text.
                                result = string.Join(", ", EnumsHelper.GetFlags((TokenSymbolsFlags)intValue)
                                    .Cast<TokenSymbolsFlags>()
                                    .Select(flag => tokenSymbolFlagsResources[flag])
                                    .ToList());
                            }
                            return result;
                        })
                }).ToList();

            // Array properties come only from providers; no fixed array entries are added.
            ArrayProperties = providers.SelectMany(p => p.PropertiesSchema?.ArrayProperties ?? Enumerable.Empty<ArrayMapping>()).ToList();

            // Keys prefixed "TwoStepsVerificationUserConfig." form one group per id, with the
            // prefix stripped, so "TwoStepsVerificationUserConfig.42" yields id "42". The provider
            // name is translated through providerResources and throws for a name not in that
            // lookup.
            IdGroupProperties = providers.SelectMany(p => p.PropertiesSchema?.IdGroupProperties ?? Enumerable.Empty<IdGroupMapping>())
                .Concat(
                new[]
                {
                    new IdGroupMapping(
                        "TwoStepsVerificationUserConfig.",
                        id => id.Substring("TwoStepsVerificationUserConfig.".Length),
                        new List<Mapping>
                        {
                            new Mapping(
                                TwoStepsVerificationUserControlLocalization.userSettingsProviderHeader,
                                "ProviderName",
                                (_, __, value) => providerResources[value], true),
                            new Mapping(
                                TwoStepsVerificationUserControlLocalization.listViewTwoStepsVerificationUserSettings_DataHeader,
                                "ProviderData", null, true)
                        })
                }).ToList();
        }
    }
}
