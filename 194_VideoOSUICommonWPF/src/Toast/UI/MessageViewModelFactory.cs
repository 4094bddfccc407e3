using VideoOS.UI.Common.WPF.Toast.Data;

namespace VideoOS.UI.Common.WPF.Toast.UI
{
    /// <summary>
    /// Factory to create message view models based on IToast objects
    /// </summary>
    public class MessageViewModelFactory : IMessageViewModelFactory
    {
        /// <summary>
        /// Creates a view model for the given toast data object. Returns null if no supporting view model exists for given toast data.
        /// </summary>
        /// <param name="toastData">Toast data</param>
        /// <returns>view model for toast data</returns>
        public IMessageViewModel Create(IToast toastData)
        {
            // Only TextToast is supported so far; callers must handle a null result for any other
            // toast type.
            if (toastData is TextToast textToast)
            {
                return new TextToastViewModel(textToast);
            }

            return null;
        }
    }
}
