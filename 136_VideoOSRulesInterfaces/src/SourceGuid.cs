using System;

namespace VideoOS.Rules.Interfaces
{
    /// <summary>
    /// <para>A collection of special Guids which each represent a specific kind of system event source.</para>
    /// <para>To describe that a rule (or rule trigger in particular) should have a certain source,
    /// you should set the Source attribute of the RuleTrigger item to the special Guids defined here.</para>
    /// </summary>
    public static class SourceGuid
    {
        /// <summary>
        /// Same source as <see cref="PeriodicTimerEvent"/>.
        /// </summary>
        public static Guid TimeInterval
        {
            // An alias; it always returns the same guid as PeriodicTimerEvent.
            get { return PeriodicTimerEvent; }
        }
        /// <summary>
        /// Same source as <see cref="RelativeTimerEvent"/>.
        /// </summary>
        public static Guid Timer
        {
            // An alias; it always returns the same guid as RelativeTimerEvent.
            get { return RelativeTimerEvent; }
        }
        /// <summary>
        /// Represents the source of periodic timer events.
        /// </summary>
        public static Guid PeriodicTimerEvent { get; } = new Guid("F07AC0E3-9662-4781-9176-EC9E488AA494");
        /// <summary>
        /// Represents the source of relative timer events.
        /// </summary>
        public static Guid RelativeTimerEvent { get; } = new Guid("6A00FD9A-A7F1-446C-ABC2-29639CECD595");
        /// <summary>
        /// Represents the server as event source.
        /// </summary>
        public static Guid Server { get; } = new Guid("1DBB5909-6464-4cfa-ACE0-35A380BEDF83");
        /// <summary>
        /// Represents an external event source.
        /// </summary>
        public static Guid External { get; } = new Guid("E8BD6CEE-1119-4296-BA91-E3803E2C591E");
        /// <summary>
        /// Represents any event source.
        /// </summary>
        public static Guid AnySource { get; } = new Guid("318D9CB3-F315-4FB0-A4F4-1BC9AFC4DAC8");
        /// <summary>
        /// Represents access control as event source.
        /// </summary>
        public static Guid AccessControl { get; } = new Guid("FE9AA43F-508C-469F-93E7-94AB47F8E823");

	}
}
