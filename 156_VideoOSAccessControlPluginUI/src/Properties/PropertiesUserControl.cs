/*
 * Builds a vertical list of value editors for an access control system's properties and collects
 * their values back. Init picks an editor from each definition's value type, fills it with the
 * stored value matched by key, and wraps it in a holder. GetPropertyValues and Validate then walk
 * those holders in the same order. A change in any editor is raised again as this control's
 * ValueChanged, with this control as the sender.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using VideoOS.AccessControl.Plugin.UI.Properties.PropertyControls;
using VideoOS.Platform.AccessControl.Internal.Data;
using VideoOS.Platform.Data;

namespace VideoOS.AccessControl.Plugin.UI.Properties
{
    /// <summary>
    /// The connection settings of an access control system: one editor for each property that
    /// its plug-in defines, most important first, filled with the system's stored values.
    /// </summary>
    public class PropertiesUserControl : UserControl
    {
        private readonly StackPanel _propertiesStackPanel = new StackPanel();

        public event EventHandler ValueChanged;

        public PropertiesUserControl()
        {
            Content = new ScrollViewer { Content = _propertiesStackPanel, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
        }

        /// <summary>
        /// Builds the editors. A property with no stored value starts with its definition's
        /// default.
        /// </summary>
        public void Init(IEnumerable<AccessControlPropertyDefinition> propertyDefinitions, IEnumerable<Property> propertyValues)
        {
            // Clearing first makes Init repeatable: a second call replaces the editors instead of
            // adding to them.
            _propertiesStackPanel.Children.Clear();
            // With no definitions the panel stays empty, so GetPropertyValues returns an empty
            // list and Validate passes.
            if (propertyDefinitions == null)
            {
                return;
            }

            // Materialized once so that each definition's lookup does not enumerate the source
            // again.
            List<Property> values = (propertyValues ?? Enumerable.Empty<Property>()).ToList();
            // Higher Importance comes first. OrderByDescending is stable, so definitions with
            // equal importance keep their given order.
            foreach (AccessControlPropertyDefinition propertyDefinition in propertyDefinitions.OrderByDescending(definition => definition.Importance))
            {
                IPropertyUserControl propertyUserControl = CreatePropertyUserControl(propertyDefinition.ValueType);
                // The first stored value with a matching key wins. A stored property whose Value
                // is null passes null on rather than the default.
                Property property = values.FirstOrDefault(value => value.Key == propertyDefinition.Key);
                propertyUserControl.Init(propertyDefinition, property != null ? property.Value : propertyDefinition.DefaultValue);
                // This handler is attached after Init, so the text set while the editor is filled
                // does not reach listeners.
                propertyUserControl.ValueChanged += (sender, e) => ValueChanged?.Invoke(this, e);
                _propertiesStackPanel.Children.Add(new PropertyHolderUserControl
                {
                    PropertyUserControl = propertyUserControl,
                    Margin = new Thickness(0, 0, 0, 5)
                });
            }
        }

        /// <summary>
        /// The values of all editors, keyed by their definitions' keys.
        /// </summary>
        public List<Property> GetPropertyValues()
        {
            // Values are read from the editors, not from the stored list, so a stored key that has
            // no definition is dropped.
            return PropertyHolders.Select(holder => new Property
            {
                Key = holder.PropertyUserControl.AccessControlPropertyDefinition.Key,
                Value = holder.PropertyUserControl.Value
            }).ToList();
        }

        /// <summary>
        /// Stops at the first editor whose value is refused, with its message.
        /// </summary>
        public bool Validate(out string errorString)
        {
            errorString = string.Empty;
            foreach (PropertyHolderUserControl holder in PropertyHolders)
            {
                // Each editor overwrites errorString. On success it ends as the last editor's
                // empty message, and on failure it holds the message of the editor that refused.
                if (!holder.PropertyUserControl.Validate(out errorString))
                {
                    return false;
                }
            }
            return true;
        }

        private IEnumerable<PropertyHolderUserControl> PropertyHolders
        {
            // OfType skips any child that is not a holder.
            get { return _propertiesStackPanel.Children.OfType<PropertyHolderUserControl>(); }
        }

        private static IPropertyUserControl CreatePropertyUserControl(string valueType)
        {
            switch (valueType)
            {
                case AccessControlValueTypes.PasswordStringType:
                    return new PasswordStringPropertyUserControl();
                case AccessControlValueTypes.BoolType:
                    return new BoolPropertyUserControl();
                case AccessControlValueTypes.IntType:
                    return new IntPropertyUserControl();
                case AccessControlValueTypes.EnumType:
                    return new EnumPropertyUserControl();
                // An unknown or null value type falls back to a plain text editor.
                default:
                    return new StringPropertyUserControl();
            }
        }
    }
}
