/*
 * Turns camera XML configuration nodes into the proxy server's lens description objects. Each
 * method reads an optional child node and enables its feature only when the enabled element reads
 * "yes" in any case. Numbers are parsed with the invariant culture, so a decimal point is expected
 * whatever the machine's locale. On failure, GetPanoramicLensInfo swallows the exception and
 * returns what it has filled so far, while GetIpixInfo lets it reach the caller.
 */
using System;
using System.Xml;
using System.Globalization;

using VideoOS.Platform.Data;
using VSProxyServer = VideoOS.Platform.SDK.Proxy.Server;
using SDK = VideoOS.Platform.SDK;
using VideoOS.Platform;
using VideoOS.Platform.SDK.Proxy.Evidence;
using VideoOS.Platform.SDK.Interface;
using VideoOS.Platform.Proxy.Alarm;

namespace VideoOS.Platform.SDK.Config
{
    class DataConvert
    {
        #region Conversion of XML nodes to SDK types


        internal static VSProxyServer.PanoramicLensInfo GetPanoramicLensInfo(XmlNode cameraNode)
        {
            // Created before the try so that a failure partway through still returns an object,
            // keeping whatever fields were set before it.
            VSProxyServer.PanoramicLensInfo panoramicLensInfo = new VSProxyServer.PanoramicLensInfo();
            try
            {
                XmlNode panoramicLensNode = cameraNode.SelectSingleNode("panoramiclens");
                // A missing enabled element makes the indexer return null; the resulting
                // NullReferenceException is caught below, leaving PanoramicLensEnabled unset.
                if (panoramicLensNode != null && panoramicLensNode["enabled"].InnerText.Equals("yes", StringComparison.InvariantCultureIgnoreCase))
                {

                    panoramicLensInfo.PanoramicLensEnabled = true;

                    if (panoramicLensNode["type"].InnerText.Equals("immervision", StringComparison.InvariantCultureIgnoreCase))
                        panoramicLensInfo.PanoramicLensType = "immervision";
                    else
                        panoramicLensInfo.PanoramicLensType = "immervision";

                    // Only ceiling, wall and ground are accepted, in any case: "Wall" becomes
                    // "wall", while "floor" or empty text falls back to "ceiling". A missing
                    // cameramount element throws instead, leaving the lens enabled with no mount.
                    if (panoramicLensNode["cameramount"].InnerText.Equals("ceiling", StringComparison.InvariantCultureIgnoreCase))
                        panoramicLensInfo.CameraMount = "ceiling";
                    else if (panoramicLensNode["cameramount"].InnerText.Equals("wall", StringComparison.InvariantCultureIgnoreCase))
                        panoramicLensInfo.CameraMount = "wall";
                    else if (panoramicLensNode["cameramount"].InnerText.Equals("ground", StringComparison.InvariantCultureIgnoreCase))
                        panoramicLensInfo.CameraMount = "ground";
                    else
                        panoramicLensInfo.CameraMount = "ceiling"; //invalid value or no place - assume ceiling to make things work

                    // Created for every enabled lens; each lens profile value is copied only when
                    // its path exists, so absent ones keep their defaults.
                    panoramicLensInfo.ImmerVision = new VSProxyServer.ImmerVisionInfo();

                    XmlNode lensProfileRplNode = panoramicLensNode.SelectSingleNode("immervision/lensprofile/rpl");
                    if (lensProfileRplNode != null)
                        panoramicLensInfo.ImmerVision.LensProfileRpl = lensProfileRplNode.InnerText;

                    XmlNode lensProfileNameNode = panoramicLensNode.SelectSingleNode("immervision/lensprofile/name");
                    if (lensProfileNameNode != null)
                        panoramicLensInfo.ImmerVision.LensProfileName = lensProfileNameNode.InnerText;

                    XmlNode lensProfileDataNode = panoramicLensNode.SelectSingleNode("immervision/lensprofile/data");
                    if (lensProfileDataNode != null)
                        panoramicLensInfo.ImmerVision.LensProfileData = lensProfileDataNode.InnerText;
                }
            }
            catch (Exception)
            {
            }

            return panoramicLensInfo;
        }

        internal static VSProxyServer.IpixInfo GetIpixInfo(XmlNode cameraNode)
        {
            XmlNode ipixNode = cameraNode.SelectSingleNode("ipix");
            VSProxyServer.IpixInfo ipixInfo = new VideoOS.Platform.SDK.Proxy.Server.IpixInfo();
            // A missing ipix node or any enabled value other than yes returns this disabled result
            // with no hemisphere or home position objects.
            ipixInfo.IpixEnabled = false;

            if (ipixNode != null && ipixNode["enabled"].InnerText.Equals("yes", StringComparison.InvariantCultureIgnoreCase))
            {
                ipixInfo.IpixEnabled = true;
                ipixInfo.Hemisphere = new VSProxyServer.HemisphereInfo();
                // No try here: a missing hemisphere child or non-numeric text throws to the
                // caller. Invariant parsing reads "12.5" as 12.5 even under a comma-decimal
                // locale.
                ipixInfo.Hemisphere.RadiusX = Convert.ToDouble(ipixNode["hemisphere"]["radiusx"].InnerText, NumberFormatInfo.InvariantInfo);
                ipixInfo.Hemisphere.RadiusY = Convert.ToDouble(ipixNode["hemisphere"]["radiusy"].InnerText, NumberFormatInfo.InvariantInfo);
                ipixInfo.Hemisphere.CenterX = Convert.ToDouble(ipixNode["hemisphere"]["centerx"].InnerText, NumberFormatInfo.InvariantInfo);
                ipixInfo.Hemisphere.CenterY = Convert.ToDouble(ipixNode["hemisphere"]["centery"].InnerText, NumberFormatInfo.InvariantInfo);
                // CeilingMounted is only ever set to true; any other text leaves its existing
                // value.
                if (ipixNode["ceilingmount"].InnerText.Equals("yes", StringComparison.InvariantCultureIgnoreCase))
                    ipixInfo.CeilingMounted = true;

                ipixInfo.Homeposition = new VSProxyServer.PositionInfo();
                ipixInfo.Homeposition.Pan = Convert.ToDouble(ipixNode["homeposistion"]["pan"].InnerText, NumberFormatInfo.InvariantInfo);
                ipixInfo.Homeposition.Tilt = Convert.ToDouble(ipixNode["homeposistion"]["tilt"].InnerText, NumberFormatInfo.InvariantInfo);
                ipixInfo.Homeposition.Zoom = Convert.ToDouble(ipixNode["homeposistion"]["zoom"].InnerText, NumberFormatInfo.InvariantInfo);
            }
            return ipixInfo;
        }


        #endregion
    }
}
