using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Shapes;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Source data for a multi-path (multiple paths) icon
    /// </summary>
    public sealed class VideoOSIconMultiPathSource : VideoOSIconSourceBase
    {

        #region Paths Property
        /// <summary>
        /// This is the actual multi-path data for the icon. It must implement <see cref="ICollection{VideoOSIconMultiPathPathInfo}"/>
        /// </summary>
        /// <remarks>
        /// <para>This collection needs to be bindable, which means it needs to support <see cref="INotifyPropertyChanged"/>,
        /// so it can update the UI in real-time. <see cref="System.Collections.Specialized.INotifyCollectionChanged"/>
        /// support is expected as well.</para>
        /// 
        /// <para>If you're unsure about what to use here, then just use an
        /// <see cref="ObservableCollection{VideoOSIconMultiPathPathInfo}"/>.</para>
        /// </remarks>
        public ICollection<VideoOSIconMultiPathPathInfo> Paths
        {
            // The getter returns the stored collection itself, so callers add and remove paths on
            // the same instance the interface is bound to.
            get { return __paths; }
            set
            {
                // Reference comparison: assigning the same collection again raises no change
                // notification, and changes made inside the collection are announced only by the
                // collection itself.
                if (__paths != value)
                {
                    // ReSharper disable once ExplicitCallerInfoArgument
                    __paths = value; OnPropertyChanged(nameof(Paths));
                }
            }
        }
        /// <summary>
        /// Starts as an empty observable collection rather than null, so bindings and callers can
        /// add paths without first assigning one. Assigning null is accepted and replaces it.
        /// </summary>
        private ICollection<VideoOSIconMultiPathPathInfo> __paths = new ObservableCollection<VideoOSIconMultiPathPathInfo>();
        #endregion
    }

    /// <summary>
    /// Source data for a path-based icon (<see cref="VideoOSIcon.IconSource"/>)
    /// </summary>
    /// 
    /// <remarks>
    /// The process for creating/specifying a single-path icon is to provide a <see cref="System.Windows.Shapes.Path"/>, where
    /// the <see cref="System.Windows.Shapes.Path.Fill"/> is not set. To give the path a color, use the <see cref="VideoOSIconStyle"/>
    /// appearance styles, or use compatible icons from the Video OS palette.
    /// </remarks>
    public sealed class VideoOSIconPathSource : VideoOSIconSourceBase
    {

        #region Path Property
        /// <summary>
        /// The run-time path icon description for this <see cref="VideoOSIcon"/>.
        /// </summary>
        /// <remarks>
        /// The <see cref="System.Windows.Shapes.Path.Fill"/> property might take precedence over the <see cref="VideoOSIconStyle"/> through
        /// the <see cref="AutoColor"/> property.
        /// </remarks>
        public Path Path 
        { 
            get { return __path; }
            // Notification is raised only after the field is updated, so a listener reading Path
            // sees the new value.
            set
            {
                // Reference comparison: replacing the Path with the same instance raises nothing,
                // and edits made to the current Path, such as its Fill, are not reported by this
                // source.
                if (__path != value)
                {
                    // ReSharper disable once ExplicitCallerInfoArgument
                    __path = value; OnPropertyChanged(nameof(Path));
                }
            }
        }

        /// <summary>
        /// Starts as null, meaning no path has been provided yet.
        /// </summary>
        private Path __path;
        #endregion

        #region AutoColor Property

        /// <summary>
        /// Decides who wins between <see cref="VideoOSIconStyle"/> and <see cref="Path.Fill"/>.
        /// </summary>
        /// <remarks>
        /// <para>If true, <see cref="VideoOSIconStyle"/> gets to decide the fill: 
        /// <see cref="VideoOSIconStyle.ForegroundBrush"/> is set to <see cref="VideoOSIconStyle.DesiredForegroundBrush"/>.</para>
        /// 
        /// <para>If false, the fill depends on the value of <see cref="Path.Fill"/>: if the fill is set, then that color is used
        /// as fill, no matter what <see cref="VideoOSIconStyle"/> says; else, it uses the <see cref="VideoOSIconStyle"/> colors.</para>
        /// </remarks>
        public bool AutoColor 
        { 
            get { return __autoColor; }
            set
            {
                // Unchanged values are filtered out, so setting the same flag again does not make
                // the interface redo its colour decision.
                if (__autoColor != value)
                {
                    // ReSharper disable once ExplicitCallerInfoArgument
                    __autoColor = value; OnPropertyChanged(nameof(AutoColor));
                }
            }
        }

        /// <summary>
        /// Defaults to false, so a Path with its Fill set keeps that fill unless this is switched
        /// on.
        /// </summary>
        private bool __autoColor;
        #endregion
    }

    /// <summary>
    /// Source data for a resource-based icon (<see cref="VideoOSIcon.IconSource"/>)
    /// </summary>
    /// 
    /// <remarks>
    /// <para><strong>Use:</strong> This is addressed into the available WPF resources.</para>
    /// 
    /// <para><strong>Requirements:</strong> The key/item you specify needs to be:</para>
    /// <list type="bullet">
    /// <item><description>Available in the current WPF resources. If it's in a ResourceDictionary, remember that it needs to be loaded by the <see cref="System.Windows.Application"/>
    /// - resources specified in <see cref="System.Windows.Window"/> instances are awailable only for said window.</description></item>
    /// <item><description>Single-path, just like {<see cref="VideoOSIconSource.PathBased"/>}.</description></item>
    /// </list>
    /// </remarks>
    public sealed class VideoOSIconResourceSource : VideoOSIconSourceBase
    {

        #region ResourceName Property
        /// <summary>
        /// Resource key in effectiving resources
        /// </summary>
        public string ResourceName 
        { 
            get { return __resourceName; }
            set
            {
                // String comparison is by value, so assigning an equal key raises nothing. Null
                // and an empty string count as different values here and each raises a
                // notification when set.
                if (__resourceName != value)
                {
                    // ReSharper disable once ExplicitCallerInfoArgument
                    __resourceName = value; OnPropertyChanged(nameof(ResourceName));
                }
            }
        }

        /// <summary>
        /// Starts as null, meaning no resource key is set yet.
        /// </summary>
        private string __resourceName;
        #endregion
    }

    /// <summary>
    /// Source data for an URI-based icon (<see cref="VideoOSIcon.IconSource"/>).
    /// </summary>
    public sealed class VideoOSIconUriSource : VideoOSIconSourceBase
    {

        #region Uri Property

        /// <summary>
        /// Absolute or relative URI to an external icon source, generally XAML
        /// </summary>
        /// <remarks>
        /// This represents an absolute or relative URI to a resource in a format the
        /// <see cref="VideoOSIcon"/> understands (which is probably XAML).
        /// </remarks>
        public Uri Uri 
        { 
            get { return __uri; }
            set
            {
                // Uri's != operator compares by value, so assigning an equal Uri object built
                // separately raises no notification.
                if (__uri != value)
                {
                    // ReSharper disable once ExplicitCallerInfoArgument
                    __uri = value; OnPropertyChanged(nameof(Uri));
                }
            }
        }

        /// <summary>
        /// Starts as null, meaning no URI is set yet.
        /// </summary>
        private Uri __uri;
        #endregion
    }
}
