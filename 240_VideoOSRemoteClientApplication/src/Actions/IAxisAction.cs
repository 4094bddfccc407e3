namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// An action that an axis (of a joystick) drives; implemented by <see cref="AxisActionBase"/>.
    /// </summary>
    public interface IAxisAction : VideoOS.RemoteClient.Application.Common.Plugin.IAction
    {
        /// <summary>
        /// The axis that the action goes on by default (the joystick plug-in, 046, gives a new joystick's axes the first
        /// action that prefers each).
        /// </summary>
        AxisActionBase.AxisTypes PreferredAxis { get; }
    }
}
