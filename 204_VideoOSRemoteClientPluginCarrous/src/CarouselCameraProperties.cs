using System.Windows;

namespace VideoOS.RemoteClient.Plugin.Carrousel
{
    /// <summary>
    /// Custom attached properties for CarouselCamera
    /// </summary>
    public class CarouselCameraProperties
    {
        //Identifies if the camera is an Ipix camera
        public static readonly DependencyProperty IsIpixProperty = DependencyProperty.RegisterAttached("IsIpix", typeof(bool), typeof(CarouselCameraProperties), new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Getter for custom property
        /// </summary>
        /// <param name="depObj">
        /// The object to get the property for
        /// </param>
        /// <returns>
        /// boolean showing if the property is an Ipix camera or not
        /// </returns>
        public static bool GetIsIpix(DependencyObject depObj)
        {
            // The registered default is false, so objects that never had the value set read as not
            // Ipix.
            return ((bool)depObj.GetValue(IsIpixProperty));
        }

        /// <summary>
        /// Setter for custom property 
        /// </summary>
        /// <param name="depObj">
        /// The object to set the property to
        /// </param>
        /// <param name="value">
        /// The Value to set, true or false for ipix
        /// </param>
        public static void SetIsIpix(DependencyObject depObj, bool value)
        {
            // Because this is an attached property, any DependencyObject can carry the flag, not
            // only camera elements.
            depObj.SetValue(IsIpixProperty, value);
        }

    }
}
