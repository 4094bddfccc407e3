using System;

namespace VideoOS.Rules.Interfaces
{
    /// <summary>
    /// <para>A collection of special Guids which each represent a specific kind of
    /// <seealso cref="ActionTarget">ActionTarget</seealso>.
    /// that is merely a different way to look at the target of an action.</para>
    /// <para>To describe that a rule action should use one of the special ActionTargets, you should
    /// put one of the special Guids in the action parameter ActionTargets.</para>
    /// </summary>
    public abstract class SpecialActionTargets
    {
        /// <summary>
        /// Protected constructor.
        /// </summary>
        protected SpecialActionTargets() { }

        /// <summary>
        /// This special action target represents the device that <see cref="TriggerEvent">TriggerEvent</see> originated from.
        /// The Rule Engine will specifically look for this guid in the action targets to translate it to the
        /// Device Id from the TriggeringEvent event.
        /// </summary>
        public static readonly Guid TriggeringDevice = Guid.Empty;

        /// <summary>
        /// This special action target represents a list of device(s) held in the metadata param of the
        /// <see cref="TriggerEvent">TriggerEvent</see>.
        /// The Rule Engine will specifically look for this guid in the action targets to translate it to the
        /// Device Id from the metadata.
        /// </summary>
        public static readonly Guid DevicesFromMetaData = new Guid("11111111-1111-1111-1111-111111111111");

        /// <summary>
        /// This special action target represents all the devices that has been started by the rule.
        /// </summary>
        public static readonly Guid AllDevicesStartedByRule = new Guid("22222222-2222-2222-2222-222222222222");

        /// <summary>
        /// This special action target represents no device.
        /// </summary>
        public static readonly Guid NoneDevice = new Guid("99999999-9999-9999-9999-999999999999");
    }
}
