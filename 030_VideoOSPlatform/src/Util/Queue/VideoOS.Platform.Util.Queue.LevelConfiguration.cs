/*
 * Holds one limit, MaxConcurrentNodes, fixed at construction and read-only afterwards.
 */
namespace VideoOS.Platform.Util.Queue {
    internal class LevelConfiguration {
        public int MaxConcurrentNodes { get; }

        public LevelConfiguration(int maxConcurrentNodes) {
            MaxConcurrentNodes = maxConcurrentNodes;
        }
    }
}
