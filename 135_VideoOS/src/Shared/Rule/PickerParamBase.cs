namespace VideoOS.Shared.Rule
{
    /// <summary>
    /// Picker params base class.
    /// </summary>
    public abstract class PickerParamBase
    {

        /// <summary>
        /// Create PickerParamBase
        /// </summary>
        protected PickerParamBase() {}

    }
}
