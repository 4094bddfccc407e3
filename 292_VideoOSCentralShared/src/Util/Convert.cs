using System;
using VideoOS.Central.Shared.Info;

namespace VideoOS.Central.Shared.Util
{
    /// <summary>
    /// Util class for conversion
    /// </summary>
    public class Convert
    {
        /// <summary>
        /// Function to get Classification Element. See USE CASE for actual matchings between server and client code.
        /// </summary>
        /// <param name="itemType"></param>
        /// <returns></returns>
        static public string ToClassification(VideoOS.Central.Shared.Info.ItemType itemType)
        {
            // Types without a mapping, including unknown, give an empty string.
            switch (itemType)
            {
                case VideoOS.Central.Shared.Info.ItemType.server:
                    return "EngineElement";
                case VideoOS.Central.Shared.Info.ItemType.camera:
                    return "CameraElement";
                case VideoOS.Central.Shared.Info.ItemType.input:
                    return "PIRElement";
                case VideoOS.Central.Shared.Info.ItemType.output:
                    return "OutputElement";
            }
            return "";
        }

        /// <summary>
        /// Function to get Central ItemType from Classification Element
        /// </summary>
        /// <param name="classification"></param>
        /// <returns></returns>
        static public VideoOS.Central.Shared.Info.ItemType ToItemType(string classification)
        {
            // This is the inverse of ToClassification for the four mapped names. Any other string,
            // including null, gives ItemType.unknown, and matching is case-sensitive.
            switch (classification)
            {
                case "EngineElement":
                    return VideoOS.Central.Shared.Info.ItemType.server;
                case "CameraElement":
                    return VideoOS.Central.Shared.Info.ItemType.camera;
                case "PIRElement":
                    return VideoOS.Central.Shared.Info.ItemType.input;
                case "OutputElement":
                    return VideoOS.Central.Shared.Info.ItemType.output;
            }
            return VideoOS.Central.Shared.Info.ItemType.unknown;
        }
    }
}
