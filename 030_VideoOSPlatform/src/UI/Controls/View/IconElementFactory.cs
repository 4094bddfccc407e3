using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;

namespace VideoOS.Platform.UI.Controls.View
{
    /// <summary>
    /// Builds the element that shows an icon source in a <see cref="VideoOSIcon"/>: an image for
    /// bitmap, URI and resource sources, paths for path, multi-path and built-in sources.
    /// </summary>
    internal static class IconElementFactory
    {
        /// <summary>
        /// Builds a new element for the source each time, since one element can only be shown in
        /// one place while a source may be shown by several icons.
        /// </summary>
        public static UIElement Create(VideoOSIconSourceBase iconSource, Control icon)
        {
            switch (iconSource)
            {
                case VideoOSIconBitmapSource bitmapSource:
                    return new Image { Source = bitmapSource.BitmapSource, Stretch = Stretch.Uniform };
                case VideoOSIconUriSource uriSource:
                    return new IconUriImage { Uri = uriSource.Uri, Stretch = Stretch.Uniform };
                case VideoOSIconResourceSource resourceSource:
                    return new IconResourceImage { ResourceName = resourceSource.ResourceName, Stretch = Stretch.Uniform };
                case VideoOSIconPathSource pathSource:
                    return pathSource.Path == null
                        ? null
                        : CreatePath(pathSource.Path.Data, pathSource.AutoColor ? null : pathSource.Path.Fill, icon);
                case VideoOSIconMultiPathSource multiPathSource:
                    var grid = new Grid();
                    if (multiPathSource.Paths != null)
                    {
                        foreach (var pathInfo in multiPathSource.Paths)
                        {
                            grid.Children.Add(CreatePath(pathInfo.Data, pathInfo.Fill, icon));
                        }
                    }

                    return grid;
                case VideoOSIconBuiltInSource builtInSource:
                    var builtInIcon = icon.FlowDirection == FlowDirection.RightToLeft && builtInSource.RtlIcon.HasValue
                        ? builtInSource.RtlIcon.Value
                        : builtInSource.Icon;
                    return CreatePath(VideoOSIconBuiltInSource.GetGeometry(builtInIcon), null, icon);
                default:
                    return null;
            }
        }

        /// <summary>
        /// A path filled with <paramref name="fill"/>, or with the icon's Foreground when it is null.
        /// </summary>
        private static Path CreatePath(Geometry data, Brush fill, Control icon)
        {
            var path = new Path { Data = data, Stretch = Stretch.Uniform };
            if (fill != null)
            {
                path.Fill = fill;
            }
            else
            {
                path.SetBinding(Shape.FillProperty, new Binding(nameof(Control.Foreground)) { Source = icon });
            }

            return path;
        }
    }
}
