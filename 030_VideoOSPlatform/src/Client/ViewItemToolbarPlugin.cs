/*
 * Abstract base for a toolbar plug-in that identifies itself by Id and Name and creates
 * per-view-item instances through GenerateViewItemToolbarPluginInstance. It also keeps its own
 * property set, inherited from PropertyClass, in the options configuration under its Id, so Id
 * must stay the same between saving and loading.
 */
using System;
using System.Xml;

namespace VideoOS.Platform.Client
{
    public abstract class ViewItemToolbarPlugin : PropertyClass
    {
        /// <summary>
        /// Created together with the plug-in and exposed through a getter with no setter, so every
        /// caller gets this one instance.
        /// </summary>
        private ViewItemToolbarPlaceDefinition _viewItemToolbarPlaceDefinition = new ViewItemToolbarPlaceDefinition();

        public abstract Guid Id
        {
            get;
        }

        /// <summary>
        /// ViewItemPlugin name
        /// 
        /// This name is internal and needs not be unique
        /// 
        /// Please name a natural resource string for the name.
        /// </summary>
        public abstract string Name
        {
            get;
        }

        public abstract void Init();

        public abstract void Close();

        public abstract ViewItemToolbarPluginInstance GenerateViewItemToolbarPluginInstance();

        /// <summary>
        /// Get the placement definition
        /// </summary>
        public ViewItemToolbarPlaceDefinition ViewItemToolbarPlaceDefinition
        {
            get { return _viewItemToolbarPlaceDefinition; }
        }

        public virtual ToolbarPluginOverflowMode ToolbarPluginOverflowMode
        {
            get { return ToolbarPluginOverflowMode.AsNeeded; }
        }

        public virtual bool AllowWindowlessActivation
        {
            get { return false; }
        }

        public virtual ToolbarPluginType ToolbarPluginType
        {
            get { return ToolbarPluginType.Action; }
        }

        /// <summary>
        /// Returns false and leaves the current properties untouched when no options XML is stored
        /// for this Id; otherwise it deserializes the stored XML into this object.
        /// </summary>
        public bool LoadProperties(bool userPrivate)
        {
            XmlNode xml = Configuration.Instance.GetOptionsConfiguration(Id, userPrivate);
            if (xml != null)
            {
                Deserialize(xml);
                return true;
            }
            return false;
        }


        /// <summary>
        /// Serializes the current properties and saves them under Id. It returns true whenever the
        /// save call returns; an exception from it propagates to the caller.
        /// </summary>
        public bool SaveProperties(bool userPrivate)
        {
            Configuration.Instance.SaveOptionsConfiguration(Id, userPrivate, SerializeToXmlNode());
            return true;
        }
    }
}
