using System;
using System.Reflection;
using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Wrapper of the <see cref="EntityNameAttributeHandler" /> in the common library
    /// </summary>
    public static class EntityNameAttributeHandlerWrapper
    {
        /// <summary>
        /// The field is volatile so a thread that skips the lock in the first check sees a fully
        /// scanned handler, never a half-built one.
        /// </summary>
        private static volatile EntityNameAttributeHandler entityNameAttributeHandler;
        private static readonly object locker = new Object();

        internal static void ScanAssemblyForClassAttributeEntityName()
        {
            // Double-checked locking: the cheap unlocked check covers the common case, and the
            // second check inside the lock stops two threads from both scanning.
            if (entityNameAttributeHandler != null)
                return;
            lock (locker)
            {
                if (entityNameAttributeHandler != null)
                    return;
                var assembly = Assembly.GetExecutingAssembly();
                // The scan runs on a local instance that is published only when complete, so
                // readers never use a handler with a partial scan.
                var newEntityNameAttributeHandler = new EntityNameAttributeHandler();
                newEntityNameAttributeHandler.ScanAssembly(assembly);
                entityNameAttributeHandler = newEntityNameAttributeHandler;
            }
        }

        /// <summary>
        /// Gets the entity name based on a type
        /// </summary>
        /// <param name="classType">The class type.</param>
        /// <returns>entity name. If the entity name is not found the <see cref="P:System.Type.Name" /> value is returned.</returns>
        public static string GetEntityName(Type classType)
        {
            // A null type returns null instead of triggering the assembly scan.
            if (classType == null)
                return null;
            ScanAssemblyForClassAttributeEntityName();
            return entityNameAttributeHandler.GetEntityName(classType);
        }

        /// <summary>
        /// Gets the class type based on a name
        /// </summary>
        /// <param name="entityName">Name of the entity.</param>
        /// <returns>Type. If the entity name is not found null is returned.</returns>
        public static Type GetClassType(string entityName)
        {
            if (entityName == null)
                return null;
            ScanAssemblyForClassAttributeEntityName();
            return entityNameAttributeHandler.GetEntityClassType(entityName);
        }
    }
}
