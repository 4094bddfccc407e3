using System;
using VideoOS.WebService.Common.DataCollectorService;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Interface to compressor component.
    /// </summary>
    public interface ICompressorComponent : IDisposable
    {
        /// <summary>
        /// Queries all CompressorContract objects.
        /// </summary>
        /// <returns>Array of CompressorContract objects.</returns>
        Compressors[] QueryCompressors();

        /// <summary>
        /// Queries CompressorContract object.
        /// </summary>
        /// <param name="handler">Compressor handler.</param>
        /// <returns>CompressorContract object.</returns>
        Compressors QueryCompressor(long handler);

        /// <summary>
        /// Deletes compressor from database.
        /// </summary>
        /// <param name="handler">Compressor handler.</param>
        void DeleteCompressor(long handler);

        /// <summary>
        /// Updates or creates compressor object.
        /// </summary>
        /// <param name="handler">Compressor handler.</param>
        /// <param name="idCodec">Codec identifier.</param>
        /// <param name="flags">Compressor flags.</param>
        /// <param name="quality">Compressor quality.</param>
        /// <param name="keyFrames">Compressor key frames.</param>
        /// <param name="dataRate">Compressor data rate.</param>
        /// <param name="configData">Compressor config data.</param>
        void UpdateCompressor(long handler, Guid idCodec, int flags, int quality, int keyFrames, int dataRate, byte[] configData);
    }
}
