/*
 * Specification that keeps only the country module whose Code equals the given code.
 */
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.LicensePlateStyles.Specification;
using VideoOS.Utilities.Validation;

namespace VideoOS.LPR.Plugin.LicensePlateStyles
{
	internal sealed class FilterByCountryModuleCode : ISpecification<CountryModuleWithLicensePlateStyles>
	{
		private readonly string _countryModuleCode;

		internal FilterByCountryModuleCode(string countryModuleCode)
		{
			countryModuleCode.NullCheck();
			_countryModuleCode = countryModuleCode;
		}

		public bool IsSatisfiedBy(CountryModuleWithLicensePlateStyles element)
		{
			// Null elements are rejected. Equals is ordinal and case-sensitive, so "dk" does not
			// match "DK".
			return (element != null) && _countryModuleCode.Equals(element.Code);
		}
	}
}
