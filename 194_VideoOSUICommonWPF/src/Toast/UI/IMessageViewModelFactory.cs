/*
 * Declares a factory that builds a message view model for a toast.
 */
namespace VideoOS.UI.Common.WPF.Toast.UI
{
    using VideoOS.UI.Common.WPF.Toast.Data;

    public interface IMessageViewModelFactory
    {
        IMessageViewModel Create(IToast toastData);
    }
}
