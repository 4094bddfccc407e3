/*
 * Read-only id and name pair for a video source; neither value can change after construction.
 */
using System;

namespace VideoOS.LPR.Plugin.Client.LPRWorkspace.ViewModels
{
    public class VideoSourceModel
    {
        private Guid _id;
        private String _name;

        public VideoSourceModel(Guid id, string name)
        {
            _id = id;
            _name = name;
        }

        public Guid Id { get { return _id; } }

        public String Name { get { return _name; } }
    }
}
