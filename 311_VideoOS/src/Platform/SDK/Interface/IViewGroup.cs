namespace VideoOS.Platform.SDK.Interface
{
    /// <summary>
    /// Pairs a view group's identity with its layout data so both travel together.
    /// </summary>
    public interface IViewGroup
    {
        /// <summary>
        /// This class contain information about the view group, such as Id and Name.
        /// </summary>
        IViewGroupInfo ViewGroupInfo { get; set; }
        /// <summary>
        /// This class contains the data for the view group, such as Views and their layout.
        /// </summary>
        IViewGroupData ViewGroupData { get; set; }
    }
}
