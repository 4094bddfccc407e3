namespace VideoOS.Utilities.Workflow
{
    /// <summary>
    /// It represents value list item
    /// </summary>
    public interface IDecisionItem
    {
        /// <summary>
        /// Calculate new value
        /// </summary>
        void CalculateNewValue();

        /// <summary>
        /// It saves new value and change status
        /// </summary>
        void SaveNewValue();

        /// <summary>
        /// Check if new value is different
        /// </summary>
        bool IsDifferent();

        /// <summary>
        /// Get newest value
        /// </summary>
        object GetNewestValue();
    }
}
