namespace VideoOS.Shared.ServerAPI.Interface
{
    /// <summary>
    /// Dimensions: Width and Height
    /// </summary>
    public interface ISize
    {
        /// <summary>
        /// Width 
        /// </summary>
        int Width { get; set; }

        /// <summary>
        /// Height
        /// </summary>
        int Height { get; set; }
    }
}
