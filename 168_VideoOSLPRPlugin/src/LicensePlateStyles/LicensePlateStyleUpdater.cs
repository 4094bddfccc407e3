/*
 * Keeps the stored country modules and their plate styles in step with the set the provider
 * currently reports. CheckPlateStyleChangesAsync compares the two checksums. It runs
 * UpdateStoredCountryModulesAsync when they differ or when the provider's checksum is null or
 * empty. That method flattens both sides into one row per country and style and diffs them by
 * country code and style code. It sends new rows to the repository's create call and vanished rows
 * to its remove call, then stores the provider's checksum.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.Platform;
using VideoOS.Utilities.Validation;

namespace VideoOS.LPR.Plugin.LicensePlateStyles
{
	internal sealed class LicensePlateStyleUpdater
	{
		private readonly ICountryModulesProvider _actualCountryModulesProvider;
		private readonly ICountryModulesRepository _countryModulesRepository;

		internal LicensePlateStyleUpdater(ICountryModulesProvider actualCountryModulesProvider, ICountryModulesRepository countryModulesRepository)
		{
			actualCountryModulesProvider.NullCheck();
			countryModulesRepository.NullCheck();

			_actualCountryModulesProvider = actualCountryModulesProvider;
			_countryModulesRepository = countryModulesRepository;
		}

		/// <summary>
		/// Never throws: a failure in either checksum read or in the update is logged through
		/// EnvironmentManager. If the failure comes before the last step, the stored checksum is
		/// not rewritten.
		/// </summary>
		internal async Task CheckPlateStyleChangesAsync()
		{
			try
			{
				string actualCountryModulesCheckSum = await _actualCountryModulesProvider.GetCheckSumAsync();
				string storedCountryModulesCheckSum = await _countryModulesRepository.GetCheckSumAsync();

				if (!CurrentAndStoredVersionMatches(actualCountryModulesCheckSum, storedCountryModulesCheckSum))
				{
					await UpdateStoredCountryModulesAsync(actualCountryModulesCheckSum);
				}
			}
			catch (Exception e)
			{
                EnvironmentManager.Instance.Log(true, "LPR.LicensePlateStyleUpdater.CheckPlateStyleChangesAsync",
                    string.Format(CultureInfo.InvariantCulture, "Error checking plate styles changes: {0}", e.Message));
            }
		}

        private async Task UpdateStoredCountryModulesAsync(string actualCountryModulesCheckSum)
		{
			FlatCountryWithLicensePlateStylesComparer flatCountryWithLicensePlateStylesComparer = new FlatCountryWithLicensePlateStylesComparer();
			// Actual rows get a null alias, while stored rows keep their alias id. The comparer
			// ignores alias and description, so neither field ever produces a difference.
			var actualCountriesWithLicensePlateStyles = (await _actualCountryModulesProvider.GetAsync()).ToList();
			var currentCountriesWithLicensePlateStyles = (await _countryModulesRepository.GetAsync()).ToList();
			var actualFlatCountryWithLicensePlateStyles =
				actualCountriesWithLicensePlateStyles.SelectMany(
					actualCountryWithLicensePlateStyles => actualCountryWithLicensePlateStyles.LicensePlateStyles,
					(actualCountryWithLicensePlateStyles, licensePlateStyle) => new FlatCountryWithLicensePlateStyles
						{
							CountryCode = actualCountryWithLicensePlateStyles.Code,
							LicensePlateStyleAlias = null,
							LicensePlateStyleCode = licensePlateStyle.Code,
							LicensePlateStyleDescription = licensePlateStyle.Description
						}).ToList();

			var currentFlatCountryWithLicensePlateStyles = currentCountriesWithLicensePlateStyles.SelectMany(
				currentCountryWithLicensePlateStyles => currentCountryWithLicensePlateStyles.LicensePlateStyles,
				(currentCountryWithLicensePlateStyles, licensePlateStyle) => new FlatCountryWithLicensePlateStyles
				{
					CountryCode = currentCountryWithLicensePlateStyles.Code,
					LicensePlateStyleAlias = licensePlateStyle.LicensePlateStyleAlias?.PlateStyleAliasId,
					LicensePlateStyleCode = licensePlateStyle.Code,
					LicensePlateStyleDescription = licensePlateStyle.Description
				}).ToList();

			// Stored rows no longer reported, grouped back per country. Example: stored {DK:A,
			// DK:B} and actual {DK:B, DK:C} give removed DK:[A] and updated DK:[C]. DK:B counts as
			// unchanged, so a new description on B is not written.
			var removedCountryModules = currentFlatCountryWithLicensePlateStyles
				.Except(actualFlatCountryWithLicensePlateStyles, flatCountryWithLicensePlateStylesComparer).GroupBy(f => f.CountryCode).ToList();

			var updatedCountryModules = actualFlatCountryWithLicensePlateStyles
				.Except(currentFlatCountryWithLicensePlateStyles, flatCountryWithLicensePlateStylesComparer)
				.GroupBy(f => f.CountryCode).ToList();

			// The alias id becomes a LicensePlateStyleAlias again only when present, so removed
			// entries carry the stored alias and created entries never carry one.
			var removedCountryWithLicensePlateStyles = removedCountryModules.Select(
				x => new CountryModuleWithLicensePlateStyles
				{
					Code = x.Key,
					LicensePlateStyles = x.Select(s => new LicensePlateStyle
					{
						LicensePlateStyleAlias = s.LicensePlateStyleAlias != null ? new LicensePlateStyleAlias
						{
							PlateStyleAliasId = s.LicensePlateStyleAlias.Value
						} : null,
						Code = s.LicensePlateStyleCode,
						Description = s.LicensePlateStyleDescription
					}).ToArray()
				}
			).ToList();

			var updatedCountryWithLicensePlateStyles = updatedCountryModules.Select(
				x => new CountryModuleWithLicensePlateStyles
				{
					Code = x.Key,
					LicensePlateStyles = x.Select(s => new LicensePlateStyle
					{
						LicensePlateStyleAlias = s.LicensePlateStyleAlias != null ? new LicensePlateStyleAlias
						{
							PlateStyleAliasId = s.LicensePlateStyleAlias.Value
						} : null,
						Code = s.LicensePlateStyleCode,
						Description = s.LicensePlateStyleDescription
					}).ToArray()
				}
				).ToList();

			// The checksum is saved only after the create and remove calls finish, so a failure in
			// either one leaves the old checksum and the next check redoes the whole diff.
			if (updatedCountryWithLicensePlateStyles.Any())
			{
				await _countryModulesRepository.CreateAsync(updatedCountryWithLicensePlateStyles);
			}

			if (removedCountryWithLicensePlateStyles.Any())
			{
				await _countryModulesRepository.RemoveAsync(removedCountryWithLicensePlateStyles);
			}

			await _countryModulesRepository.SetCheckSumAsync(actualCountryModulesCheckSum);
		}

		/// <summary>
		/// A null or empty actual checksum never matches, so it always triggers an update. A
		/// non-empty actual checksum with a null stored one also fails Equals.
		/// </summary>
		private bool CurrentAndStoredVersionMatches(string actualCountryModulesCheckSum, string storedCountryModulesCheckSum)
		{
			return !string.IsNullOrEmpty(actualCountryModulesCheckSum) && actualCountryModulesCheckSum.Equals(storedCountryModulesCheckSum);
		}

		/// <summary>
		/// Two rows are equal only when both are non-null, both country codes are non-empty, and
		/// both country and style codes match. A row with an empty country code equals nothing, not
		/// even itself. The hash uses the joined codes, so "AB"+"C" and "A"+"BC" share a hash, but
		/// Equals still tells them apart.
		/// </summary>
		private class FlatCountryWithLicensePlateStylesComparer : System.Collections.Generic.IEqualityComparer<FlatCountryWithLicensePlateStyles>
		{
			public bool Equals(FlatCountryWithLicensePlateStyles x, FlatCountryWithLicensePlateStyles y)
			{
				return x != null && y != null && !string.IsNullOrEmpty(x.CountryCode) && !string.IsNullOrEmpty(y.CountryCode) &&
					   x.CountryCode.Equals(y.CountryCode) && x.LicensePlateStyleCode.Equals(y.LicensePlateStyleCode);
			}

			public int GetHashCode(FlatCountryWithLicensePlateStyles obj)
			{
				return (obj.CountryCode + obj.LicensePlateStyleCode).GetHashCode();
			}
		}
	}
}
