/*
 * Business object for a browsable map holding Id, Name and Note. It is built from a BrowseMapData
 * contract, from an ItemReference or through its setters, and it converts back into either a
 * contract or an ItemReference.
 */
using System;
using VideoOS.EventServer.GisMap.DB.Converters;
using VideoOS.GisMapSharedData.DataContracts.Map;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Maps
{
    public class BrowseMap : IBrowseMap
    {
        public BrowseMap(BrowseMapData browseMapContract)
        {
            if (browseMapContract == null)
                throw new ArgumentNullException("browseMapContract");
            Id = browseMapContract.Id;
            Name = browseMapContract.Name;
            Note = browseMapContract.Note;
        }

        /// <summary>
        /// An ItemReference carries no note, so Note stays null here.
        /// </summary>
        public BrowseMap(ItemReference reference)
        {
            if (reference == null)
                throw new ArgumentNullException("reference");
            Id = reference.Id;
            Name = reference.Name;
        }

        public BrowseMap() {}

        public Guid Id { get; set; }

        public string Name { get; set; }

        public string Note { get; set; }

        public ItemReference Reference
        {
            get
            {
                // The lookup uses the runtime type, so a subclass gets its own name, and a type
                // without DatabaseTypeNameAttribute yields null.
                var type = DatabaseTypeNameConverter.ConvertToTypeName(GetType());
                return new ItemReference(Id, type, Name);
            }
        }

        /// <summary>
        /// A new contract is built on each read, so edits to it do not reach this object.
        /// </summary>
        public BrowseMapData WcfObject
        {
            get
            {
                var browseMap = new BrowseMapData
                {
                    Id = Id,
                    Name = Name,
                    Note = Note
                };
                return browseMap;
            }
        }

        #region Debugging
        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} Id: {1} Name: {2}", GetType().Name, Id, Name);
        }
        #endregion
    }
}
