namespace VideoOS.Management.Client
{
    public abstract class VmoObjectBase
    {
        internal VmoPropertyBagState PropertyBageState { get; set; }

        /// <summary>
        /// Only SetState(VmoObjectState) writes this, so IsDirty and IsDeleted change only through
        /// it and each write raises a "State" change notice.
        /// </summary>
        private VmoObjectState _state;

        /// <summary>
        /// The current state, the object has.
        /// </summary>
        /// <returns>VmoObjectState</returns>
        public VmoObjectState State
        {
            get { return _state; }
        }

        /// <summary>
        /// Returns true if the is in the modified state.
        /// </summary>
        public bool IsDirty
        {
            get { return _state == VmoObjectState.Modified; }
        }

        /// <summary>
        /// Returns true if the is in the deleted state.
        /// </summary>
        public bool IsDeleted
        {
            get { return _state == VmoObjectState.Deleted; }
        }

        /// <summary>
        /// Raises the notice even when the new state equals the current one; callers relying on a
        /// single notice per real change must check first.
        /// </summary>
        internal void SetState(VmoObjectState state)
        {
            _state = state;
            OnStateChanged();
        }
        /// <summary>
        /// Unlike the other overload, this raises no change notice.
        /// </summary>
        internal void SetState(VmoPropertyBagState state)
        {
            PropertyBageState = state;
        }
        internal virtual void OnStateChanged()
        {
            OnPropertyChanged("State");
        }
        internal virtual bool ShouldNotifyPropertyChange { get { return false; } }
        internal virtual void OnPropertyChanged(string propertyName)
        {
        }
        /// <summary>
        /// Returns null when useDefaultValue is false, so callers cannot tell a missing property
        /// from one whose default is null.
        /// </summary>
        internal virtual object OnPropertyMissing(string propertyName, bool useDefaultValue)
        {
            if (useDefaultValue)
                return GetPropertyDefaultValue(propertyName);
            else
                return null;
        }
        /// <summary>
        /// The base accepts every value; subclasses reject a value by overriding this.
        /// </summary>
        internal virtual void ValidateProperty(VmoProperty property, object propertyValue)
        {
            //This routine to be overridden by subclasses.
        }
        internal virtual object GetPropertyDefaultValue(string propertyName)
        {
            //This routine to be overridden by subclasses.
            return null;
        }
    }
}
