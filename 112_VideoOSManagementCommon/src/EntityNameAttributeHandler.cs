using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace VideoOS.Management.Common
{
    /// <summary>
    /// Maps class types to the names given by EntityNameAttribute and FunctionHandlerAttribute. The
    /// lists stay null until ScanAssembly runs, so every lookup before that throws a
    /// NullReferenceException.
    /// </summary>
    public class EntityNameAttributeHandler
    {
        private List<NameAndClassEntry> entityClassList;
        private List<NameAndClassEntry> functionClassList;

        /// <summary>
        /// Scans the specified assembly to fill internal lists of Entities and Functions.
        /// </summary>
        /// <param name="assembly">The assembly to scan.</param>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="assembly"/> is null</exception>
        public void ScanAssembly(Assembly assembly)
        {
            if (assembly == null)
            {
                throw new ArgumentNullException("assembly");
            }

            // Only the first assembly passed in is ever scanned. Later calls return here even when
            // given a different assembly.
            if (this.entityClassList != null)
            {
                // Already called this method, and created the two lists.
                return;
            }

            this.entityClassList = new List<NameAndClassEntry>();
            this.functionClassList = new List<NameAndClassEntry>();

            foreach (Type type in assembly.GetTypes())
            {
                // A class can carry several EntityName attributes, so one type may appear under
                // several names. With inherit false, derived classes do not pick up a base class's
                // names.
                foreach (EntityNameAttribute attribute in type.GetCustomAttributes(typeof(EntityNameAttribute), inherit: false))
                {
                    this.entityClassList.Add(new NameAndClassEntry(type, attribute.Name));
                }

                foreach (FunctionHandlerAttribute attribute in type.GetCustomAttributes(typeof(FunctionHandlerAttribute), inherit: false))
                {
                    this.functionClassList.Add(new NameAndClassEntry(type, attribute.Name));
                }
            }
        }

        /// <summary>
        /// Gets the name of the entity.
        /// </summary>
        /// <param name="classType">Type of the class.</param>
        /// <returns></returns>
        public string GetEntityName(Type classType)
        {
            string retValue = null;

            // This returns the first name registered for the type. Any other names declared on the
            // same class are not returned.
            NameAndClassEntry nct = this.entityClassList.FirstOrDefault(enct => enct.ClassType == classType);
            if (nct != null)
            {
                retValue = nct.Name;
            }

            return retValue;
        }

        /// <summary>
        /// Gets the type of the entity class that has the EntityNameAttribute entityName as its value.
        /// Returns null if not found.
        /// </summary>
        /// <param name="entityName">Name of the entity.</param>
        /// <returns></returns>
        public Type GetEntityClassType(string entityName)
        {
            return GetEntityClassType(entityName, true);
        }

        /// <summary>
        /// Gets the type of the entity class that has the EntityNameAttribute entityName as its value.
        /// If not found the method returns null.
        /// </summary>
        /// <param name="entityName">Name of the entity.</param>
        /// <param name="assert">Assert on invalid argument</param>
        /// <returns></returns>
        public Type GetEntityClassType(string entityName, bool assert)
        {
            Type retValue = null;

            // The name match is ordinal and case-sensitive. If two classes share a name, the first
            // type that GetTypes returns wins.
            NameAndClassEntry nct = this.entityClassList.FirstOrDefault(enct => enct.Name == entityName);
            if (nct != null)
            {
                retValue = nct.ClassType;
            }

            return retValue;
        }

        /// <summary>
        /// Gets the type of the function class.
        /// </summary>
        /// <param name="functionName">Name of the function.</param>
        /// <returns></returns>
        public Type GetFunctionClassType(string functionName)
        {
            Type retValue = null;

            // Same first-match rule as entity lookup. An unknown name gives null rather than an
            // exception.
            NameAndClassEntry nct = this.functionClassList.FirstOrDefault(e => e.Name == functionName);
            if (nct != null)
            {
                retValue = nct.ClassType;
            }

            return retValue;
        }

        /// <summary>
        /// Local class used as item in the lists of EntityNames.
        /// </summary>
        private class NameAndClassEntry
        {
            public Type ClassType { get; private set; }

            public string Name { get; private set; }

            public NameAndClassEntry(Type classType, string entityName)
            {
                ClassType = classType;
                Name = entityName;
            }
        }
    }
}
