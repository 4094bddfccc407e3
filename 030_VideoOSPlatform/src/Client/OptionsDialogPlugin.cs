/*
 * Base for a plugin that backs a page in the options dialog, persisting its settings through the
 * PropertyClass serialization.
 */
using System;
using System.Xml;

namespace VideoOS.Platform.Client
{    
    public abstract class OptionsDialogPlugin : PropertyClass
    {
        protected OptionsDialogPlugin()
        {
        }

        public abstract Guid Id { get; }

        public abstract string Name { get; }

        public abstract OptionsDialogUserControl GenerateUserControl();

        public abstract void Init();

        public abstract void Close();

        public abstract bool SaveChanges();

        public virtual bool OptionsEnabled
        {
            get { return true; }
        }

        /// <summary>
        /// Reads the configuration stored under Id in the scope chosen by userPrivate. When none
        /// exists, it returns false and leaves the current values untouched.
        /// </summary>
        public bool LoadProperties(bool userPrivate)
        {
            XmlNode node = Configuration.Instance.GetOptionsConfiguration(Id, userPrivate);
            if (node != null)
            {
                Deserialize(node);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes the serialized properties under the same Id and scope that LoadProperties reads,
        /// and returns true once the call completes.
        /// </summary>
        public bool SaveProperties(bool userPrivate)
        {
            Configuration.Instance.SaveOptionsConfiguration(Id, userPrivate, SerializeToXmlNode());
            return true;
        }

        public virtual string GetLastSaveError()
        {
            return "";
        }

        public virtual bool ShowHelp()
        {
            return false;
        }
    }
}
