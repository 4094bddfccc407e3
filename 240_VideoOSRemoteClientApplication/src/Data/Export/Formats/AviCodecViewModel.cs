/*
 * Wraps an AVICodec from the exporter client for display and selection. It shows the codec's
 * description as both its name and its display text, and forwards configuration bytes straight to
 * the wrapped codec's compressor options.
 */
namespace VideoOS.RemoteClient.Application.Data.Export.Formats {
    using VideoOS.AVIExporterClient;

    /// <summary>
    /// Represents an AVI codec installed on the user's computer.
    /// Does not support multiple simultaneous instantiations!
    /// </summary>
    public class AviCodecViewModel {
        private readonly AVICodec _aviClientCodec;

        public string DisplayName => _aviClientCodec.Description;
        public string Name => _aviClientCodec.Description;
        /// <summary>
        /// Asks AviManager, using the codec's FourCC, whether a configuration dialog exists, and
        /// does so on every read.
        /// </summary>
        public bool HasConfigureDialog => Avi.AviManager.HasConfigureDialog((int)_aviClientCodec.FourCC);

        public byte[] ConfigurationData {
            get => _aviClientCodec.CompressorOptions;
            // Writes go to the wrapped codec object, so every holder of the same NativeCodec sees
            // the change.
            set => _aviClientCodec.CompressorOptions = value;
        }

        public AviCodecViewModel(AVICodec aviCodec)
        {
            _aviClientCodec = aviCodec;
        }

        public override string ToString() {
            return DisplayName;
        }

        public AVICodec NativeCodec => _aviClientCodec;
        public int FourCC => (int)_aviClientCodec.FourCC;
    }
}
