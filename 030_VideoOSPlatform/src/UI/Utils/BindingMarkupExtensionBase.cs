using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using VideoOS.Platform.UI.Markup;

namespace VideoOS.Platform.UI.Utils
{
    /// <summary>
    /// Base of the markup extensions that compute a value from the element they are placed on and
    /// its ancestors, and keep it up to date. The target property is bound one-way to the
    /// <see cref="StateBase.Value"/> of a state made for that element. Once the element is loaded,
    /// InitState finds the elements the value depends on, AddPropertyListeners names the
    /// properties to watch, and ResolveValue computes the value; a change of a watched property
    /// resolves it again, and first rebuilds the listeners when that property was added with
    /// rebuildListeners set. Until then, and after the element is unloaded, the target shows
    /// GetDefaultValue.
    /// </summary>
    internal abstract class BindingMarkupExtensionBase<TState, TValue> : MarkupExtension
        where TState : StateBase, new()
    {
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (!(serviceProvider?.GetService(typeof(IProvideValueTarget)) is IProvideValueTarget markupTarget)
                || markupTarget.TargetObject == null)
            {
                return this;
            }

            if (markupTarget.TargetObject.GetType().FullName == "System.Windows.SharedDp")
            {
                // Inside a template there is no element yet; returning the extension makes WPF
                // provide the value again for each element the template creates.
                return this;
            }

            if (!(markupTarget.TargetObject is FrameworkElement element)
                || !(markupTarget.TargetProperty is DependencyProperty property))
            {
                return GetDefaultValue();
            }

            var state = new TState
            {
                TargetFrameworkElement = element,
                TargetProperty = property,
                Value = GetDefaultValue()
            };

            element.Loaded += (sender, args) => Attach(state);
            element.Unloaded += (sender, args) => Detach(state);
            if (element.IsLoaded)
            {
                Attach(state);
            }

            var binding = new Binding(nameof(StateBase.Value)) { Source = state, Mode = BindingMode.OneWay };
            return binding.ProvideValue(serviceProvider);
        }

        /// <summary>
        /// Finds the elements and objects that the value depends on and stores them in the state.
        /// </summary>
        protected internal abstract void InitState(TState state);

        /// <summary>
        /// Calls AddPropertyListener for each property that the value depends on.
        /// </summary>
        protected internal abstract void AddPropertyListeners(TState state);

        /// <summary>
        /// The value shown before the element is loaded and when nothing else applies.
        /// </summary>
        protected internal abstract TValue GetDefaultValue();

        /// <summary>
        /// Computes the value from the state.
        /// </summary>
        protected internal abstract TValue ResolveValue(TState state);

        /// <summary>
        /// Watches <paramref name="propertyName"/> on <paramref name="source"/>. A change resolves the
        /// value again; with <paramref name="rebuildListeners"/> set it first drops every listener of
        /// the state and asks AddPropertyListeners for them again, for properties that decide which
        /// other properties are watched. A null source or a blank name adds nothing.
        /// </summary>
        protected void AddPropertyListener(TState state, string propertyName, object source, bool rebuildListeners)
        {
            if (source == null || string.IsNullOrWhiteSpace(propertyName))
            {
                return;
            }

            state.Listeners.Add(new PropertyListener(source, propertyName, () => OnPropertyChanged(state, rebuildListeners)));
        }

        private void OnPropertyChanged(TState state, bool rebuildListeners)
        {
            if (!state.IsAttached)
            {
                return;
            }

            if (rebuildListeners)
            {
                RemovePropertyListeners(state);
                AddPropertyListeners(state);
            }

            state.Value = ResolveValue(state);
        }

        private void Attach(TState state)
        {
            if (state.IsAttached)
            {
                return;
            }

            InitState(state);
            state.IsAttached = true;
            AddPropertyListeners(state);
            state.Value = ResolveValue(state);
        }

        private void Detach(TState state)
        {
            state.IsAttached = false;
            RemovePropertyListeners(state);
        }

        private static void RemovePropertyListeners(TState state)
        {
            foreach (var listener in state.Listeners)
            {
                listener.Detach();
            }

            state.Listeners.Clear();
        }
    }
}
