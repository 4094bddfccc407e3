using System.Diagnostics.CodeAnalysis;
using VideoOS.AVIExporterClient;
using VideoOS.Utilities.AviManager;

namespace VideoOS.RemoteClient.Application.UI.Export.Formats
{
    /// <summary>
    /// The view model for individual avi codec
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
    public class AviCodecViewModel
    {
        private AVICodec _aviClientCodec;

        /// <summary>
        /// The name to be displayed
        /// </summary>
        public string DisplayName => _aviClientCodec.Description;

        /// <summary>
        /// The name associated with the avi codec
        /// </summary>
        public string Name => _aviClientCodec.Description;

        /// <summary>
        /// Is there a configure dialog for this codec
        /// </summary>
        public bool HasConfigureDialog => AviManager.HasConfigureDialog((int)_aviClientCodec.FourCC);

        /// <summary>
        /// The configuration data associated with this code
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        public byte[] ConfigurationData
        {
            // This reads and writes the native codec's options directly with no copy kept here, so
            // changes go straight to the wrapped codec.
            get => _aviClientCodec.CompressorOptions;
            set => _aviClientCodec.CompressorOptions = value;
        }

        /// <summary>
        /// Create a new AVI codec view model from the avi client codec
        /// </summary>
        /// <param name="aviCodec"></param>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public AviCodecViewModel(AVICodec aviCodec)
        {
            _aviClientCodec = aviCodec;
        }

        /// <summary>
        /// To string.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return DisplayName;
        }

        /// <summary>
        /// Returns the native codec that is associated with this view model
        /// </summary>
        public AVICodec NativeCodec => _aviClientCodec;

        /// <summary>
        /// The FourCC (fcc) version of the avi codecs
        /// </summary>
        public int FourCC => (int)_aviClientCodec.FourCC;

    }
}
