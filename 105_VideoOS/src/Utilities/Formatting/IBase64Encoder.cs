namespace VideoOS.Utilities.Formatting
{
    /// <summary>
    /// Interface for Handling encoding/decoding between Object and Base64 string
    /// </summary>
    public interface IBase64Encoder<T>
    {
        /// <summary>
        /// Encode the object
        /// </summary>
        string Encode(T data);

        /// <summary>
        /// Decode the Base64 string to create the object
        /// </summary>
        T Decode(string encodedData);
    }
}
