/*
 * Specification that matches a LicensePlateStyleAlias whose Alias equals the given string exactly.
 */
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.LicensePlateStyles.Specification;
using VideoOS.Utilities.Validation;

namespace VideoOS.LPR.Plugin.LicensePlateStyles
{
	internal sealed class FilterByAlias : ISpecification<LicensePlateStyleAlias>
	{
		private readonly string _aliasCode;

		internal FilterByAlias(string alias)
		{
			alias.NullCheck();
			_aliasCode = alias;
		}

		public bool IsSatisfiedBy(LicensePlateStyleAlias element)
		{
			// A null element never matches, and the comparison is ordinal and case-sensitive.
			return (element != null) && _aliasCode.Equals(element.Alias);
		}
	}
}
