namespace VideoOS.Management.Server
{
    /// <summary>
    /// Interface for classes that validate themselves
    /// </summary>
    public interface IValidatable
    {
        /// <summary>
        /// Validates entity.
        /// </summary>
        /// <param name="parameterName">Name of initial field being validated</param>
        void Validate(string parameterName);
    }
}
