/*
 * An Image whose Source follows a resource key rather than a fixed image. Setting ResourceName
 * runs the property-changed callback, which either links Source to that key or clears it.
 */
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.Platform.UI.Controls
{
    internal class IconResourceImage : Image
    {
        #region Dependency properties
        public static readonly DependencyProperty ResourceNameProperty
            = DependencyProperty.Register(
                "ResourceName",
                typeof(string),
                typeof(IconResourceImage),
                new PropertyMetadata(null, (o, args) =>
                {
                    ((IconResourceImage)o).ResourceNameChanged();
                }));
        #endregion

        #region Methods
        private void ResourceNameChanged()
        {
            if (!string.IsNullOrWhiteSpace(ResourceName))
            {
                // SetResourceReference keeps Source tied to the key, so if the resource under that
                // key is later replaced within the element's scope, the image follows it without
                // ResourceName being set again.
                SetResourceReference(SourceProperty, ResourceName);
            }
            else
            {
                // Null, empty or whitespace names clear the image, and this local value also
                // replaces any resource reference set earlier.
                Source = null;
            }
        }
        #endregion

        #region Properties
        public string ResourceName
        {
            get => (string)GetValue(ResourceNameProperty);
            set => SetValue(ResourceNameProperty, value);
        }
        #endregion
    }
}
