/*
 * A search template holds an identifier, name, description, privacy flag and query, and
 * round-trips through XML written by a DataContractSerializer over a private data-contract class.
 * The string constructor reads what Serialize writes and copies each field back. Only Name and
 * Description can change after construction, and each raises PropertyChanged only when its value
 * actually differs, so bound views refresh.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.SearchTemplates
{
    public class SearchTemplate : ISearchTemplate
    {
        /// <summary>
        /// Both the string constructor and Serialize use this data contract, so the XML holds just
        /// these five members and none of the template's event or backing fields.
        /// </summary>
        [DataContract]
        private class SerializeData
        {
            [DataMember]
            public Guid Id { get; set; }
            [DataMember]
            public string Name { get; set; }
            [DataMember]
            public string Description { get; set; }
            [DataMember]
            public bool IsPrivate { get; set; }
            [DataMember]
            public string SearchQuery { get; set; }
        }

        public event PropertyChangedEventHandler? PropertyChanged;

        private string __name;
        private string __description;

        public Guid Id { get; }

        public string Name
        {
            get => __name;
            set
            {
                // Static Equals compares string values and handles null on either side, so setting
                // the same text again raises no notification.
                if (!Equals(__name, value))
                {
                    __name = value;
                    OnPropertyChanged();
                }
            }
        }

        public string Description
        {
            get => __description;
            set
            {
                if (!Equals(__description, value))
                {
                    __description = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool IsPrivate { get; }
        public string SearchQuery { get; }

        /// <summary>
        /// Expects XML in the shape Serialize produces; if the input does not match, ReadObject
        /// throws and no template is created.
        /// </summary>
        public SearchTemplate(string serializedString)
        {
            using Stream stream = new MemoryStream();
            byte[] data = Encoding.UTF8.GetBytes(serializedString);
            stream.Write(data, 0, data.Length);
            // Rewinds after writing, since ReadObject reads from the current position and would
            // otherwise find the stream already at its end.
            stream.Position = 0;

            var serializer = new DataContractSerializer(typeof(SerializeData));
            var deserialized = (SerializeData)serializer.ReadObject(stream);
            Id = deserialized.Id;
            // Assigning through the property setters raises PropertyChanged here, but no handler
            // can be attached yet while the constructor runs.
            Name = deserialized.Name;
            Description = deserialized.Description;
            IsPrivate = deserialized.IsPrivate;
            SearchQuery = deserialized.SearchQuery;
        }

        public SearchTemplate(Guid id, string name, string description, bool isPrivate, string searchQuery)
        {
            Id = id;
            Name = name;
            Description = description;
            IsPrivate = isPrivate;
            SearchQuery = searchQuery;
        }

        public override string ToString()
        {
            return Name;
        }

        protected void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public string Serialize()
        {
            var data = new SerializeData
            {
                Id = this.Id,
                Name = this.Name,
                Description = this.Description,
                IsPrivate = this.IsPrivate,
                SearchQuery = this.SearchQuery,
            };
            // Invariant culture keeps the writer's formatting independent of the user's locale.
            using var stringWriter = new StringWriter(CultureInfo.InvariantCulture);
            using var xmlTextWriter = new XmlTextWriter(stringWriter);
            var serializer = new DataContractSerializer(typeof(SerializeData));
            serializer.WriteObject(xmlTextWriter, data);
            return stringWriter.GetStringBuilder().ToString();
        }
    }
}
