using System.Collections.Generic;
using System.Threading.Tasks;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.LicensePlateStyles.Specification;

namespace VideoOS.LPR.Plugin.LicensePlateStyles
{
    /// <summary>
    /// The filter is optional; with null every item is returned.
    /// </summary>
    internal interface IProvider<T>
    {
        /// <summary>
        /// Gets a list of all <see cref="T"/> matching a <see cref="ISpecification{T}"/>.
        /// </summary>
        /// <param name="filter">The filter specifying the <see cref="T"/>'s we need to get.</param>
        /// <returns>A list of <see cref="T"/>'s.</returns>
        Task<IEnumerable<T>> GetAsync(ISpecification<T> filter = null);
    }

    /// <summary>
    /// Adds writes on top of reads. Each call takes a batch of items, so a single item is passed as
    /// a one-element sequence.
    /// </summary>
    internal interface IRepository<T> : IProvider<T>
    {
        /// <summary>
        /// Create <see cref="T"/>s in the repository.
        /// </summary>
        /// <param name="values"><see cref="T"/>'s that are to be created.</param>
        Task CreateAsync(IEnumerable<T> values);

        /// <summary>
        /// Update <see cref="T"/>s in the repository.
        /// </summary>
        /// <param name="value"><see cref="T"/>'s that are to be updated.</param>
        Task UpdateAsync(IEnumerable<T> value);

        /// <summary>
        /// Remove <see cref="T"/>s from the repository.
        /// </summary>
        /// <param name="value"><see cref="T"/> that is to be removed.</param>
        Task RemoveAsync(IEnumerable<T> value);
    }

    /// <summary>
    /// The stored checksum should be updated after country modules change, so GetCheckSumAsync
    /// reports the current content.
    /// </summary>
    internal interface ICountryModulesRepository : IRepository<CountryModuleWithLicensePlateStyles>, ICountryModulesProvider
    {
        /// <summary>
        /// Updates the checksum for the stored country module values.
        /// </summary>
        ///<param name="checkSum">The calculated checksum.</param>
        Task SetCheckSumAsync(string checkSum);
    }

    /// <summary>
    /// Provides <see cref="CountryModuleWithLicensePlateStyles"/>.
    /// </summary>
    internal interface ICountryModulesProvider : IProvider<CountryModuleWithLicensePlateStyles>
    {
        /// <summary>
        /// Gets latest checksum calculated on these <see cref="CountryModuleWithLicensePlateStyles"/>.
        /// </summary>
        /// <returns>The checksum of the CountryModule values.</returns>
        Task<string> GetCheckSumAsync();
    }
}
