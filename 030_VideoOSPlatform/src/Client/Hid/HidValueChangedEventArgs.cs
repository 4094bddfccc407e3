using System;
using JetBrains.Annotations;

namespace VideoOS.Platform.Client.Hid
{
    /// <summary>
    /// Hid Value Changed Event Arguments.
    /// </summary>
    [PublicAPI]
    public abstract class HidValueChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the source HidInput.
        /// </summary>
        public HidInput Source { get; }

        /// <summary>
        /// Gets the new Value.
        /// </summary>
        public object Value { get; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="source">The input that triggered the event.</param>
        /// <param name="value">The new value.</param>
        [PublicAPI]
        internal HidValueChangedEventArgs(HidInput source, object value)
        {
            // The value is boxed as object here; the generic subclass casts it back to T.
            Source = source;
            Value = value;
        }
    }

    /// <summary>
    /// Hid Value Changed Event Arguments.
    /// </summary>
    /// <typeparam name="T">The type of new value.</typeparam>
    [PublicAPI]
    public abstract class HidValueChangedEventArgs<T> : HidValueChangedEventArgs
    {
        /// <summary>
        /// Gets the new Value.
        /// </summary>
        public new T Value => (T)base.Value;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="source">The input that triggered the event.</param>
        /// <param name="value">The new value.</param>
        [PublicAPI]
        internal HidValueChangedEventArgs(HidInput source, T value) : base(source, value)
        {
        }
    }

    /// <summary>
    /// Hid Button Value Changed Event Arguments.
    /// </summary>
    [PublicAPI]
    public sealed class HidButtonValueChangedEventArgs : HidValueChangedEventArgs<HidButtonValueData>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="source">The input that triggered the event.</param>
        /// <param name="value">The new value.</param>
        [PublicAPI]
        public HidButtonValueChangedEventArgs(HidInput source, HidButtonValueData value) : base(source, value)
        {
        }
    }

    /// <summary>
    /// Hid Axis Value Changed Event Arguments.
    /// </summary>
    [PublicAPI]
    public sealed class HidAxisValueChangedEventArgs : HidValueChangedEventArgs<double>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="source">The input that triggered the event.</param>
        /// <param name="value">The new value.</param>
        [PublicAPI]
        public HidAxisValueChangedEventArgs(HidInput source, double value) : base(source, value)
        {
        }
    }

    /// <summary>
    /// Hid Slider Value Changed Event Arguments.
    /// </summary>
    [PublicAPI]
    public sealed class HidSliderValueChangedEventArgs : HidValueChangedEventArgs<double>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="source">The input that triggered the event.</param>
        /// <param name="value">The new value.</param>
        [PublicAPI]
        public HidSliderValueChangedEventArgs(HidInput source, double value) : base(source, value)
        {
        }
    }
}
