using System.ComponentModel;
using System.Runtime.CompilerServices;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.UI.Common.WPF.Utils.Validation
{
    /// <summary>
    /// The proposed new value of a property; a handler of ValidationRequested may change it or
    /// cancel the change.
    /// </summary>
    public class ValidationEventArgs : CancelEventArgs
    {
        public ValidationEventArgs(string propertyName)
        {
            PropertyName = propertyName;
        }

        public string PropertyName { get; }
    }

    public class ValidationEventArgs<T> : ValidationEventArgs
    {
        public ValidationEventArgs(string propertyName, T value) : base(propertyName)
        {
            EffectiveValue = value;
        }

        /// <summary>
        /// The value that is stored when the change is not cancelled.
        /// </summary>
        public T EffectiveValue { get; set; }
    }

    /// <summary>
    /// A view model whose property changes are first offered to ValidationRequested.
    /// </summary>
    public class ValidatingViewModel : ViewModelBase
    {
        public event System.EventHandler<ValidationEventArgs> ValidationRequested;

        protected new bool SetProperty<TProperty>(ref TProperty storageField, TProperty value, [CallerMemberName] string propertyName = "")
        {
            var e = new ValidationEventArgs<TProperty>(propertyName, value);
            ValidationRequested?.Invoke(this, e);
            if (e.Cancel)
                return false;
            return base.SetProperty(ref storageField, e.EffectiveValue, propertyName);
        }
    }
}
