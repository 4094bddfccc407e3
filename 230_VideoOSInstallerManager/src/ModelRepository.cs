using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Installer.Interfaces.ModelContainer;

namespace VideoOS.Installer.Manager
{
    /// <summary>
    /// The models that wizard pages share, each registered as a container that offers its content
    /// under one or more interfaces.
    /// </summary>
    public class ModelRepository
    {
        private readonly List<IModelContainer> _containers = new List<IModelContainer>();

        public void RegisterModel(IModelContainer container)
        {
            _containers.Add(container);
        }

        public bool ContainsModelContainer(Type containerType)
        {
            return _containers.Any(containerType.IsInstanceOfType);
        }

        /// <summary>
        /// The content of the first container that offers T; null when none does.
        /// </summary>
        public T GetModel<T>() where T : class
        {
            var container = _containers.FirstOrDefault(c => c.Interfaces.Contains(typeof(T)));
            return container?.Content as T;
        }
    }
}
