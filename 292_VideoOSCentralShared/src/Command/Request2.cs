/*
 * Serializable payload classes with public fields, filled by constructors or directly by the
 * caller. MapDrawResponse gathers a map and hashtables keyed by Guid. The request classes bundle
 * the arguments of a mass alarm change and of an image lookup by IP. VideoDestinationDetail and
 * ConfigFilterDetail hold destination and event filter settings, and ConfigFilterDetail's ToString
 * adds a product name to some messages.
 */
using System;
using System.Collections;
using VideoOS.Central.Shared.Info;

namespace VideoOS.Central.Shared.Command
{
    [Serializable]
    public class MapDrawResponse
    {
        public MapInfo mapInfo;
        public Hashtable mapObjectPositions; //Guid, Rectangle
        public Hashtable baseInfos; //Guid, string
        public Hashtable mapInfos; //Guid, MapInfo
    }
    [Serializable]
    public class MassAlarmChangeRequest
    {
        /// <summary>
        /// The caller's ArrayList is stored by reference, so later changes to it also show up in
        /// this request.
        /// </summary>
        public ArrayList idList;
        public int newState;
        public string newAuthor;
        public MassAlarmChangeRequest(ArrayList ids, int newState, string author)
        {
            idList = ids;
            this.newState = newState;
            this.newAuthor = author;
        }
    }
    [Serializable]
    public class ImageViaIPRequest
    {
        public string IP;
        public int ix1;
        public int ix2;

        public ImageViaIPRequest(string IP, int ix1, int ix2)
        {
            this.IP = IP;
            this.ix1 = ix1;
            this.ix2 = ix2;
        }
    }
    [Serializable]
    public class VideoDestinationDetail
    {
        public Guid id;
        public string name;  // limited to 100 characters by engine
        public string address;
        public string port;
        public string password;
        public string frameRate;
        public string resolution;
        public string hotKey;

        public VideoDestinationDetail(Guid id, string name, string address, string port, string password, string frameRate, string resolution, string key)
        {
            this.id = id;
            this.name = name;
            this.address = address;
            this.port = port;
            this.password = password;
            this.frameRate = frameRate;
            this.resolution = resolution;
            this.hotKey = key;
        }
    }
    [Serializable]
    public class ConfigFilterDetail
    {
        /// <summary>
        /// These are static, so all instances share them, and they are read each time ToString
        /// runs. Until they are set, a tagged message shows as "Motion End ()".
        /// </summary>
        public static string XPCO_ProductName = "";
        public static string XPE_ProductName = "";

        public bool eventEnable; //true=enabled, false=disabled
        public string msg;
        public string msgClose;
        public string sources;

        public ConfigFilterDetail(bool eventEnable, string msg, string msgClose, string sources)
        {
            this.eventEnable = eventEnable;
            this.msg = msg;
            this.msgClose = msgClose;
            this.sources = sources;
        }

        /// <summary>
        /// Matching is exact and case-sensitive. For example, with XPE_ProductName "X", "Archive
        /// Failure" becomes "Archive Failure (X)", while an untagged message or a null msg is
        /// returned unchanged.
        /// </summary>
        public override string ToString()
        {
            switch (msg)
            {
                case "Motion End":
                case "Output Activated":
                case "Output Deactivated":
                case "Database being repaired":
                case "Settings Changed":
                case "Settings Changed Error":
                case "Archive Failure: Disk Unavailable":
                case "Archive Disk Available":
                    return msg + " (" + XPCO_ProductName + ")";
                case "Archive Failure":
                case "Archive Move Failure":
                    return msg + " (" + XPE_ProductName + ")";
                default:
                    return msg;
            }
        }
    }
}
