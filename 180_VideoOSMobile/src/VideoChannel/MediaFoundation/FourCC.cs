using System;

namespace VideoOS.Mobile.VideoChannel.MediaFoundation
{
    /// <summary>
    /// A four-character code as Media Foundation packs it (MAKEFOURCC: the first character in the
    /// lowest byte).
    /// </summary>
    public struct FourCC
    {
        private readonly int _value;

        public FourCC(string code)
        {
            if (code == null || code.Length != 4)
                throw new ArgumentException("A four-character code has four characters", nameof(code));
            _value = (byte)code[0] | (byte)code[1] << 8 | (byte)code[2] << 16 | (byte)code[3] << 24;
        }

        public int ToInt32()
        {
            return _value;
        }
    }
}
