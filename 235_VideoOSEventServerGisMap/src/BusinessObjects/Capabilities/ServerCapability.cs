/*
 * Wraps a map capability whose name is required and whose generation is fixed at construction. It
 * compares by value on both, so a hash set keeps one entry for each name and generation pair.
 */
using VideoOS.GisMapSharedData.DataContracts.Map;
using System;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Capabilities
{
    public class ServerCapability : MapCapability, IEquatable<ServerCapability>
    {
        public ServerCapability(string name, int generation)
        {
            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }

            // Names of only whitespace, such as "  ", are rejected as well as empty ones.
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentException("Name can not be empty", nameof(name));
            }

            base.Name = name;
            base.Generation = generation;
        }

        public new string Name => base.Name;
        public new int Generation => base.Generation;

        public bool Equals(ServerCapability other)
        {
            return Name == other?.Name &&
                Generation == other?.Generation;
        }

        /// <summary>
        /// Equal name and generation always give equal hashes, which keeps this consistent with
        /// Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return unchecked((13 * 7) ^ Name.GetHashCode()) * 14 ^ Generation.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ServerCapability);
        }
    }
}
