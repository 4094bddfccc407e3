namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Base for axis-style actions. Subclasses must say whether absolute positioning is supported.
    /// </summary>
    public abstract class AxisActionBase : ActionBase, IAxisAction
    {
        public abstract bool IsAbsoluteSupported { get; }

        /// <summary>
        /// The axes of an input device that an axis action can prefer.
        /// </summary>
        public enum AxisTypes
        {
            None,
            X,
            Y,
            Z,
            RotationX,
            RotationY,
            RotationZ,
            SliderA,
            SliderB
        }

        /// <summary>
        /// No axis by default; the action is then put on an axis only by the user.
        /// </summary>
        public virtual AxisTypes PreferredAxis => AxisTypes.None;
    }
}
