namespace VideoOS.Administration.WpfControls;

/// <summary>
/// The ThresholdSlider WPF control's view model
/// </summary>
public interface IThresholdSliderViewModel
{
    /// <summary>
    /// The display name of the top slider value
    /// </summary>
    string TopValueDisplayName { get; set; }

    /// <summary>
    /// The display name of the bottom slider value
    /// </summary>
    string BottomValueDisplayName { get; set; }

    /// <summary>
    /// The highest slider value
    /// </summary>
    ThresholdLevel TopValueThresholdLevel { get; set; }

    /// <summary>
    /// The lowest slider value
    /// </summary>
    ThresholdLevel BottomValueThresholdLevel { get; set; }

    /// <summary>
    /// Indicates whether the slider runs from lowest the highest (UpDown) or reversed (DownUp)
    /// </summary>
    bool DownUp { get; set; }

    /// <summary>
    /// The current value of the highest slider. This value can be bound with Twoway mode
    /// </summary>
    float TopValue { get; set; }

    /// <summary>
    /// The current value of the lowest slider. This value can be bound with Twoway mode
    /// </summary>
    float BottomValue { get; set; }

    /// <summary>
    /// Limit the threshold values to a maximum based on enumeration.
    /// </summary>
    long Scale { get; set; }

    /// <summary>
    /// Divides the scale by the limit of the given type to scale to the appropriate ratio.
    /// </summary>
    float ValueDivider { get; set; }

    /// <summary>
    /// Tells which unit the slider values are shown in and how they are scaled.
    /// </summary>
    UnitType UnitType { get; set; }
    
    /// <summary>
    /// Reloads the properties from ConfigurationItem
    /// </summary>
    void ReloadConfiguration();
}
