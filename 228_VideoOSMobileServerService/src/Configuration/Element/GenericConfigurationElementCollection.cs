/*
 * A configuration element collection for any element type T that records every element it creates
 * in a private list. CreateNewElement adds each new T to that list. GetElementKey returns the
 * matching element from the list, so each element is its own key. The typed enumerator walks this
 * list instead of the base collection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;

namespace VideoOS.Mobile.Server.Service.Configuration.Element
{
    public class GenericConfigurationElementCollection<T> : ConfigurationElementCollection, IEnumerable<T> where T : ConfigurationElement, new()
    {
        private readonly List<T> _elements = new List<T>();

        protected override ConfigurationElement CreateNewElement()
        {
            T newElement = new T();
            _elements.Add(newElement);
            return newElement;
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return _elements.Find(e => e.Equals(element));
        }

        public new IEnumerator<T> GetEnumerator()
        {
            return _elements.GetEnumerator();
        }
    }
}
