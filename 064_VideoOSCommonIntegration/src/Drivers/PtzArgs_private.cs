/*
 * Private storage and lookup helpers for PtzArgs. Three ArrayLists hold name/value pairs for
 * movements, speeds and automatic flags, and every accessor scans one list linearly for an exact,
 * case-sensitive name match. SetValue updates the first matching pair in place or else appends
 * one, so names stay unique when entries are added only through it.
 */
using System;
using System.Collections;

namespace VideoOS.Common.Integration.Drivers
{
    public partial class PtzArgs
    {
        [System.Xml.Serialization.XmlElement(typeof(PtzPairDouble))]
        private ArrayList movementList;
        [System.Xml.Serialization.XmlElement(typeof(PtzPairDouble))]
        private ArrayList speedList;
        [System.Xml.Serialization.XmlElement(typeof(PtzPairBoolean))]
        private ArrayList automaticList;

        [System.Xml.Serialization.XmlIgnore]
        private const string PrimaryXmlTag = "ptzargs";

        /// <summary>
        /// Serves all three lists because it reads only the name through IPtzName.
        /// </summary>
        private static bool ContainsKey(ArrayList list, string name)
        {
            foreach (IPtzName pair in list)
            {
                if (pair.Name == name)
                {
                    return true;
                }
            }
            return false;
        }

        private static void SetValue(ArrayList list, string name, double value)
        {
            foreach (PtzPairDouble pair in list)
            {
                if (pair.Name == name)
                {
                    pair.Value = value;
                    return;
                }
            }
            // Reached only when no pair has this name, so a new entry is appended.
            list.Add(new PtzPairDouble(name, value));
        }

        private static void SetValue(ArrayList list, string name, bool value)
        {
            foreach (PtzPairBoolean pair in list)
            {
                if (pair.Name == name)
                {
                    pair.Value = value;
                    return;
                }
            }
            list.Add(new PtzPairBoolean(name, value));
        }

        private static double GetDoubleValue(ArrayList list, string name)
        {
            foreach (PtzPairDouble pair in list)
            {
                if (pair.Name == name)
                {
                    return pair.Value;
                }
            }
            // The public setters drop NaN before storing, so NaN here means the name is absent.
            return Double.NaN;
        }

        private static bool GetBooleanValue(ArrayList list, string name)
        {
            foreach (PtzPairBoolean pair in list)
            {
                if (pair.Name == name)
                {
                    return pair.Value;
                }
            }
            // False is both the default and a storable value; AutoDefined tells them apart.
            return false;
        }
    }
}
