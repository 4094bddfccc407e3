/*
 * Shared base for the screens' view models. Each carries a fixed view type, an optional details
 * string, a HideMainButtons flag set by subclasses, and an IsActivated flag toggled by the
 * activation callbacks. Subclasses raise PropertyChanged through OnPropertyChanged.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Calbevia.Patch.Bootstrapper.NET8.ViewModels
{
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        private string _details;
        
        public bool IsActivated { get; private set; }
        
        public event PropertyChangedEventHandler PropertyChanged;
        
        public bool HideMainButtons { get; protected set; }
        
        public string Details
        {
            get => _details;

            set
            {
                if (_details != value)
                {
                    _details = value;
                    OnPropertyChanged(nameof(Details));
                }
            }
        }
        
        public ViewTypes Type { get; private set; }

        protected ViewModelBase(ViewTypes viewType)
        {
            Type = viewType;
        }

        /// <summary>
        /// Details passed here are written to the field directly, so no PropertyChanged is raised
        /// during construction.
        /// </summary>
        protected ViewModelBase(ViewTypes viewType, string details = null) : this(viewType)
        {
            _details = details;
        }

        /// <summary>
        /// CallerMemberName supplies the property name when this is called from a setter without an
        /// argument.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public virtual void OnViewActivated()
        {
            IsActivated = true;
        }

        public virtual void OnViewDeactivated()
        {
            IsActivated = false;
        }
    }
}
