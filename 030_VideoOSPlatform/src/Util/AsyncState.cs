using VideoOS.Platform.Data;

namespace VideoOS.Platform.Util
{
    /// <summary>
    /// Internal class used carry along state for asynchronous operations
    /// </summary>
	public class AsyncState
	{
        /// <summary>
        /// </summary>
		public object CallerAsyncState;
        
        /// <summary>
        /// </summary>
		public AsyncCallbackHandler CallerCallbackHandler;
    }
}
