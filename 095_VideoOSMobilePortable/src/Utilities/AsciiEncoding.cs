using System.Text;

namespace VideoOS.Mobile.Portable.Utilities
{
    /// <summary>
    /// ASCII text to bytes and back, as the binary frame string extensions carry it.
    /// </summary>
    public class AsciiEncoding
    {
        public static readonly AsciiEncoding Instance = new AsciiEncoding();

        private AsciiEncoding()
        {
        }

        public byte[] GetBytes(string value)
        {
            return Encoding.ASCII.GetBytes(value);
        }

        public string GetString(byte[] data)
        {
            return Encoding.ASCII.GetString(data, 0, data.Length);
        }
    }
}
