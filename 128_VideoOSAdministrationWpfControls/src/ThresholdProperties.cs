/*
 * Defines five attached WPF properties that describe a threshold: a value divider, an alignment
 * string, a display name, a level and a unit type. Each is registered with
 * FrameworkPropertyMetadataOptions.Inherits, so a value set on a container flows to every
 * descendant in the element tree unless a descendant sets its own. Each property has a static
 * Get/Set pair named after the registered property, which is the pattern XAML uses to find
 * attached-property accessors. Every accessor rejects a null target with ArgumentNullException.
 */
namespace VideoOS.Administration.WpfControls
{
    using System;
    using System.Windows;

    public static class ThresholdProperties
    {
        /// <summary>
        /// The default divider of 1f leaves values unchanged. The property is typed float, so
        /// values must be floats; the typed setter ensures this.
        /// </summary>
        public static readonly DependencyProperty ThresholdValueDividerProperty =
            DependencyProperty.RegisterAttached("ThresholdValueDivider",
                typeof(float),
                typeof(ThresholdProperties),
                new FrameworkPropertyMetadata(1f, FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// Alignment is held as free text defaulting to "Bottom", and no validation callback is
        /// registered, so any string is stored.
        /// </summary>
        public static readonly DependencyProperty ThresholdAlignmentProperty =
            DependencyProperty.RegisterAttached("ThresholdAlignment",
                typeof(string),
                typeof(ThresholdProperties),
                new FrameworkPropertyMetadata("Bottom", FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// The default display name is a fixed literal, not a localized resource.
        /// </summary>
        public static readonly DependencyProperty ThresholdNameProperty =
            DependencyProperty.RegisterAttached("ThresholdName",
                typeof(string),
                typeof(ThresholdProperties),
                new FrameworkPropertyMetadata("Crtical", FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// Elements that neither set nor inherit a level read Critical.
        /// </summary>
        public static readonly DependencyProperty ThresholdTypeProperty =
            DependencyProperty.RegisterAttached("ThresholdType",
                typeof(ThresholdLevel),
                typeof(ThresholdProperties),
                new FrameworkPropertyMetadata(ThresholdLevel.Critical, FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// Defaults to UnitType.Undefined, the same value LookupUnitType returns for unknown rules.
        /// </summary>
        public static readonly DependencyProperty ThresholdUnitTypeProperty =
            DependencyProperty.RegisterAttached("ThresholdUnitType",
                typeof(UnitType),
                typeof(ThresholdProperties),
                new FrameworkPropertyMetadata(UnitType.Undefined, FrameworkPropertyMetadataOptions.Inherits));

        public static float GetThresholdValueDivider(DependencyObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException(nameof(obj));
            }

            // The unboxing cast holds because this property was registered as float. Reads with
            // nothing set or inherited return the default 1.
            return (float)obj.GetValue(ThresholdValueDividerProperty);
        }
        
        // Used by XAML
        public static void SetThresholdValueDivider(DependencyObject obj, float value)
        {
            if (obj == null)
            {
                throw new ArgumentNullException(nameof(obj));
            }

            // Setting the value on a container also changes what all its descendants read, through
            // inheritance.
            obj.SetValue(ThresholdValueDividerProperty, value);
        }
        
        public static string GetThresholdAlignment(DependencyObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException(nameof(obj));
            }

            // Nothing stops a null from being set for a string property, so callers may receive
            // null as well as the "Bottom" default.
            return (string)obj.GetValue(ThresholdAlignmentProperty);
        }
        
        // Used by XAML
        public static void SetThresholdAlignment(DependencyObject obj, string value)
        {
            if (obj == null)
            {
                throw new ArgumentNullException(nameof(obj));
            }

            obj.SetValue(ThresholdAlignmentProperty, value);
        }
        
        public static string GetThresholdName(DependencyObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException(nameof(obj));
            }

            // Returns the inherited or explicitly set name, or the default literal when neither
            // exists.
            return (string)obj.GetValue(ThresholdNameProperty);
        }
        
        // Used by XAML
        public static void SetThresholdName(DependencyObject obj, string value)
        {
            if (obj == null)
            {
                throw new ArgumentNullException(nameof(obj));
            }

            obj.SetValue(ThresholdNameProperty, value);
        }
        
        public static ThresholdLevel GetThresholdType(DependencyObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException(nameof(obj));
            }

            // The unboxing cast relies on the registration type being ThresholdLevel.
            return (ThresholdLevel)obj.GetValue(ThresholdTypeProperty);
        }
        
        // Used by XAML
        public static void SetThresholdType(DependencyObject obj, ThresholdLevel value)
        {
            if (obj == null)
            {
                throw new ArgumentNullException(nameof(obj));
            }

            obj.SetValue(ThresholdTypeProperty, value);
        }
        
        public static UnitType GetThresholdUnitType(DependencyObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException(nameof(obj));
            }

            // Returns Undefined unless an element or one of its ancestors sets a unit.
            return (UnitType)obj.GetValue(ThresholdUnitTypeProperty);
        }
        
        // Used by XAML
        public static void SetThresholdUnitType(DependencyObject obj, UnitType value)
        {
            if (obj == null)
            {
                throw new ArgumentNullException(nameof(obj));
            }

            // The value is inherited by descendants, so a single setting on a container applies
            // one unit to a whole subtree.
            obj.SetValue(ThresholdUnitTypeProperty, value);
        }
    }
}
