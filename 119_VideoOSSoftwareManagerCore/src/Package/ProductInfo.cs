/*
 * Holds descriptive data for one product: an id, a display name, a description and a flag marking
 * it as a language pack. The constructor sets every field once, and the type exposes them only
 * through get-only properties.
 */
using System;

namespace VideoOS.SoftwareManager.Core.Package
{
    public class ProductInfo
    {
        protected Guid _id;
        protected string _displayName;
        protected bool _languagePack;
        protected string _description;

        /// <summary>
        /// Arguments are stored without any checks, so null strings pass straight through to the
        /// properties.
        /// </summary>
        public ProductInfo(Guid id, string displayName, bool languagePack, string description)
        {
            _id = id;
            _displayName = displayName;
            _languagePack = languagePack;
            _description = description;
        }

        public Guid Id
        {
            get { return _id; }
        }

        public string DisplayName
        {
            get { return _displayName; }
        }

        public bool LanguagePack
        {
            get { return _languagePack; }
        }

        public string Description
        {
            get { return _description; }
        }
    }
}
