using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    /// <summary>
    /// IAsyncSequences include the getting of sequences (for motion and similar)
    /// </summary>
    public interface IAsyncSequences
    {
        /// <summary>
        /// GetSequences is an async API call for getting a list of sequences (sequence server).
        /// Specific DataTypes can be fetched, depending on the data type used as input in the subMethodParams
        ///
        ///  IMPORTANT: There should not be a one-to-one relation between calls to GetSequences and an actual call to the sequences server.
        ///  Instead there should a timer for optimizing server load by combining identical requests.
        ///  This must happen in the API layer, so the latest call should be "apply" and all previous dropped. Callbacks should be made to indicate canceling.
        ///  </summary>
        /// <param name="sequenceParams"> DataType specified here. </param>
        /// <param name="onResponse"> The callback method to be called once the result becomes available. </param>
        /// <returns> The result object that can be waited on. </returns>
        System.IAsyncResult GetSequences(SequenceParams sequenceParams, OnResponse onResponse = null);
    }
}
