using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.WpfControls;

/// <summary>
/// Provides config data for the setting values of a  <see cref="ThreeLevelThreshold"/> control
/// </summary>
public interface IThresholdDataWrapper
{
    /// <summary>
    /// Value wrapper - This require implementation because changes to enumeration values might change alignment.
    /// </summary>
    int RuleType { get; }

    /// <summary>
    /// Configuration to see if the threshold type is disabled.
    /// </summary>
    bool Disabled { get; set; }

    /// <summary>
    /// The critical threshold or highest border in a MinMax threshold.
    /// </summary>
    double CriticalThreshold { get; set; }

    /// <summary>
    /// The warning threshold or the lowest border in a MinMax threshold.
    /// </summary>
    double WarningThreshold { get; set; }

    /// <summary>
    /// Time window is the amount of time the threshold needs to be over for an action to execute.
    /// </summary>
    int TimeWindow { get; set; }

    /// <summary>
    /// Limit the threshold values to a minimum based on enumeration.
    /// </summary>
    int MinValue { get; }

    /// <summary>
    /// Limit the threshold values to a maximum based on enumeration.
    /// </summary>
    long MaxValue { get; }

    /// <summary>
    /// Defines how the value is treated. MBit, Mb, G/s, Gb, etc. The unit doesn't need to directly indicate the scale,
    /// but it should indicate both the treatment of the value and the technical unit. On the server side we deal in G and KB.  
    /// </summary>
    UnitType UnitType { get; }

    /// <summary>
    /// Tells us if the threshold controls are used for minimum/maximum like FPS where you have a maximum and a minimum alarm
    /// or if they are use the normal rule of min alarm, max alarm. True means FPS type.
    /// </summary>
    bool MinMaxDirection { get; }
    /// <summary>
    /// Puts the threshold values back to their default values.
    /// </summary>
    void ResetToDefault();
}
