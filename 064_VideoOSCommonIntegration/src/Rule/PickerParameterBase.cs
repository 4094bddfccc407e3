namespace VideoOS.Common.Integration.Rule
{
    /// <summary>
    /// Base class for the additional parameters handed to a picker.
    /// </summary>
    public abstract class PickerParameterBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PickerParameterBase"/> class.
        /// </summary>
        protected PickerParameterBase()
        {
        }
    }
}
