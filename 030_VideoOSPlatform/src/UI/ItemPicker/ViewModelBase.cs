namespace VideoOS.Platform.UI.ItemPicker
{
    /// <summary>
    /// Base of the item picker's view models: the UI view model base, with the notification
    /// method under the name that the item picker uses.
    /// </summary>
    internal abstract class ViewModelBase : global::VideoOS.Platform.UI.ViewModel.ViewModelBase
    {
        protected void OnPropertyChanged(string propertyName)
        {
            NotifyPropertyChanged(propertyName);
        }
    }
}
