namespace VideoOS.LPR.Plugin.LicensePlateStyles.Specification
{
    /// <summary>
    /// Contravariant, so a specification written for a base type can also filter derived types.
    /// </summary>
    internal interface ISpecification<in T>
    {
        /// <summary>
        /// Gets a value indicating if an element is satisfied.
        /// </summary>
        /// <param name="element">Element to check.</param>
        /// <returns>True or false depending on whether the element is satisfied by the specification.</returns>
        bool IsSatisfiedBy(T element);
    }
}
