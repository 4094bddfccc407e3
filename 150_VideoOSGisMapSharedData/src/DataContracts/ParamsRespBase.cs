/*
 * Base for request and reply contracts that turns a subclass's properties into a flat,
 * self-describing list of DataProperty records just before DataContractSerializer writes the
 * object, and rebuilds the properties from that list right after it is read. SaveDataProperties
 * walks the properties ClassDataPropertyUtil finds, nesting types marked with
 * ClassDataPropertyAttribute and emitting one record per array element. LoadDataProperties
 * reverses this, gathering array elements by name and building the arrays at the end. Records
 * whose type and name both match nothing are kept in UnknownData and written back on the next
 * save, so they survive a round trip.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using VideoOS.GisMapSharedData.DataContracts.Interfaces;
using VideoOS.GisMapSharedData.DataContracts.Utility;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name="ParamsRespBase", Namespace = GisMapCommandServiceClientInfo.RefNs)]
    public abstract class ParamsRespBase : IExtensibleDataObject, IUnknownDataProperties, IUnknownInstance
    {
        /// <summary>
        /// The derived contracts declare no [DataMember] of their own, so their values travel only
        /// inside this array; OnSerializing rebuilds it on each save and OnDeserialized clears it
        /// once applied.
        /// </summary>
        [DataMember]
        private DataProperty[] DataProperties { get; set; }


        // ReSharper disable once InconsistentNaming
        private ClassDataPropertyUtil _classDataPropertyUtil = new ClassDataPropertyUtil();


        /// <summary>
        /// True only when the exact type is EmptyDataPropertyArray; a null Value or any other type,
        /// subclasses included, counts as not empty.
        /// </summary>
        private static bool IsEmptyDataPropertyArray(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            return obj.GetType() == typeof(EmptyDataPropertyArray);
        }

        private static bool IsNullDataPropertyArray(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            return obj.GetType() == typeof(NullDataPropertyArray);
        }

        /// <summary>
        /// Builds one record from a non-null value by its runtime type. A type marked with
        /// ClassDataPropertyAttribute gets the attribute's name as DataType and its own properties
        /// as NestedProperties, recursively, with Value null; anything else is stored as it is in
        /// Value under its full type name. For example a double 2.5 becomes DataType
        /// "System.Double", Value 2.5, while a Position becomes DataType "Position" with nested
        /// records.
        /// </summary>
        private DataProperty SaveDataProperty(string name, object obj)
        {
            var dataProperty = new DataProperty();
            dataProperty.Name = name;

            var objType = obj.GetType();
            var classDataPropertyAttribute = objType.GetCustomAttribute(typeof(Attributes.ClassDataPropertyAttribute)) as Attributes.ClassDataPropertyAttribute;
            if (classDataPropertyAttribute != null)
            {
                dataProperty.DataType = classDataPropertyAttribute.Name;
                dataProperty.Value = null;
                dataProperty.NestedProperties = new List<DataProperty>(SaveDataProperties(obj)).ToArray();
            }
            else
            {
                dataProperty.DataType = objType.FullName;
                dataProperty.Value = obj;
                dataProperty.NestedProperties = null;
            }
            return dataProperty;
        }

        /// <summary>
        /// Describes a null by its declared type, since there is no object to inspect. Class-data
        /// types and arrays of them use the attribute name, other types their full name. With
        /// singleArrayElement true, an array of class-data types gets the NullDataPropertyArray
        /// marker, so loading adds a null element instead of setting the whole array to null.
        /// </summary>
        private DataProperty GetNullDataProperty(string name, Type type, bool singleArrayElement = false)
        {
            if (_classDataPropertyUtil.IsOfClassDataPropertyAttribute(type))
            {
                var classDataPropertyAttribute = type.GetCustomAttribute(typeof(Attributes.ClassDataPropertyAttribute)) as Attributes.ClassDataPropertyAttribute;
                return new DataProperty
                {
                    Name = name,
                    DataType = classDataPropertyAttribute.Name,
                    Value = null,
                    NestedProperties = null
                };
            }

            if (_classDataPropertyUtil.IsArrayOfClassDataPropertyAttribute(type))
            {
                
                // The attribute sits on the element type, so for Position2D[] the DataType is
                // "Position2D", the same as for its non-null elements.
                var classDataPropertyAttribute = type.GetElementType().GetCustomAttribute(typeof(Attributes.ClassDataPropertyAttribute)) as Attributes.ClassDataPropertyAttribute;
                return new DataProperty
                {
                    Name = name,
                    DataType = classDataPropertyAttribute.Name,
                    Value = singleArrayElement ? new NullDataPropertyArray() : null,
                    NestedProperties = null
                };

            }
            return new DataProperty()
            {
                Name = name,
                DataType = type.FullName,
                Value = null,
                NestedProperties = null
            };
        }
        /// <summary>
        /// A zero-length array becomes one record holding the EmptyDataPropertyArray marker, which
        /// keeps empty apart from null (Value null) on load. The type passed must be an array whose
        /// element type carries ClassDataPropertyAttribute.
        /// </summary>
        private static DataProperty GetEmptyArrayDataProperty(string name, Type type)
        {
            var classDataPropertyAttribute = type.GetElementType().GetCustomAttribute(typeof(Attributes.ClassDataPropertyAttribute)) as Attributes.ClassDataPropertyAttribute;
            return new DataProperty
            {
                Name = name,
                DataType = classDataPropertyAttribute.Name,
                Value = new EmptyDataPropertyArray(),
                NestedProperties = null
            };
        }

        /// <summary>
        /// Appends instance, which may be null, to the list for name, creating it on first use;
        /// arrival order is kept, so elements come back in the order they were written.
        /// </summary>
        private static void AddArrayClassDataProperties(Dictionary<string, List<object>> classDataProperties, string name, object instance)
        {
            if (!classDataProperties.TryGetValue(name, out var intermediateCollection))
            {
                intermediateCollection = new List<object>();
                classDataProperties.Add(name, intermediateCollection);
            }
            intermediateCollection.Add(instance);
        }

        /// <summary>
        /// Example: Polygon.OuterRing = [a, null, b] yields three records named "OuterRing": nested
        /// a, the null marker, nested b. An empty OuterRing yields one record with the empty
        /// marker, and a null one a record with Value null.
        /// </summary>
        private IEnumerable<DataProperty> SaveDataProperties(object parent)
        {
            var dataProperties = new List<DataProperty>();
            var propertyInfos = _classDataPropertyUtil.FindAllTypeProperties(parent.GetType());
            foreach (var propertyInfo in propertyInfos)
            {
                var propertyValue = propertyInfo.GetValue(parent);
                if (propertyValue != null)
                {
                    if (propertyInfo.PropertyType.IsArray)
                    {
                        // The as-cast gives null for value-type arrays such as double[], which
                        // then fall to the whole-array branch; reference-type arrays pass by array
                        // covariance.
                        var existingArray = propertyValue as object[];
                        if (existingArray != null && _classDataPropertyUtil.IsArrayOfClassDataPropertyAttribute(existingArray.GetType()))
                        {
                            if (existingArray.Length == 0)
                            {
                                dataProperties.Add(GetEmptyArrayDataProperty(propertyInfo.Name, propertyInfo.PropertyType));
                            }
                            else
                            {
                                foreach (var element in existingArray)
                                {
                                    if (element == null)
                                    {
                                        dataProperties.Add(GetNullDataProperty(propertyInfo.Name, propertyInfo.PropertyType, true));
                                    }
                                    else
                                    {
                                        dataProperties.Add(SaveDataProperty(propertyInfo.Name, element));
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Arrays whose element type lacks the attribute, such as string[] or
                            // double[], are stored whole as one record's Value.
                            dataProperties.Add(SaveDataProperty(propertyInfo.Name, propertyValue));
                        }
                    }
                    else
                    {
                        dataProperties.Add(SaveDataProperty(propertyInfo.Name, propertyValue));
                    }
                }
                else
                {
                    // A null property still gets a record, so the receiver sets it to null
                    // explicitly.
                    dataProperties.Add(GetNullDataProperty(propertyInfo.Name, propertyInfo.PropertyType));
                }
            }


            var unknownPropertyCarrier = parent as IUnknownDataProperties;
            var unknownData = unknownPropertyCarrier?.UnknownData;
            if (unknownData != null)
            {
                dataProperties.AddRange(unknownData);
            }
            return dataProperties.ToArray();
        }

        /// <summary>
        /// Matches records to parent's properties by Name and picks a path by whether DataType
        /// names a known class-data type. Scalars and nested objects are set at once; array
        /// elements arrive one record each, so they are gathered per name and set as whole arrays
        /// after the loop.
        /// </summary>
        private void LoadDataProperties(IEnumerable<DataProperty> dataProperties, object parent)
        {
            // Null arrives for records without children; parent then stays as created.
            if (dataProperties == null)
            {
                return;
            }

            var unknownDataProperties = new List<DataProperty>();
            var arrayClassDataProperties = new Dictionary<string, List<object>>();
            foreach (var dataProperty in dataProperties)
            {
                if (_classDataPropertyUtil.FindClassDataProperty(dataProperty.DataType, out var instanceType))
                {
                    if (_classDataPropertyUtil.FindTypeProperty(parent.GetType(), dataProperty.Name, out var propertyInfo))
                    {
                        // Activator with the array type and 0 builds a zero-length array, such as
                        // Position2D[0].
                        if (IsEmptyDataPropertyArray(dataProperty.Value))
                        {
                            var instanceArray = System.Activator.CreateInstance(propertyInfo.PropertyType, 0);
                            propertyInfo.SetValue(parent, instanceArray);
                        }
                        else if (IsNullDataPropertyArray(dataProperty.Value))
                        {
                            AddArrayClassDataProperties(arrayClassDataProperties, dataProperty.Name, null);
                        }
                        else if (dataProperty.NestedProperties == null)
                        {
                            // No children and no marker means the value was sent as null;
                            // NestedProperties is null here, so this assigns null.
                            propertyInfo.SetValue(parent, dataProperty.NestedProperties);
                        }
                        else
                        {
                            // The concrete type comes from DataType, not from the property, and is
                            // filled recursively before it is placed.
                            var instance = System.Activator.CreateInstance(instanceType);
                            LoadDataProperties(dataProperty.NestedProperties, instance);
                            if (propertyInfo.PropertyType.IsArray)
                            {
                                AddArrayClassDataProperties(arrayClassDataProperties, dataProperty.Name, instance);
                            }
                            else
                            {
                                propertyInfo.SetValue(parent, instance);
                            }
                        }
                    }
                }
                else if (_classDataPropertyUtil.FindTypeProperty(parent.GetType(), dataProperty.Name, out var propertyInfo))
                {
                    // DataType is unrecognized but the name matches: either a plain value under
                    // its full type name, or a class-data type this side does not know.
                    var propertyType = propertyInfo.PropertyType;
                    if (_classDataPropertyUtil.IsOfClassDataPropertyAttribute(propertyType))
                    {
                        var instance = System.Activator.CreateInstance(propertyType) as IUnknownDataProperties;
                        if (instance != null)
                        {
                            // A non-null UnknownInstance is a placeholder that keeps the
                            // unrecognized type name and its nested records; types whose
                            // UnknownInstance is null, such as Position, load the data into a new
                            // instance of the declared type.
                            var unknownInstance = instance.UnknownInstance;
                            if (unknownInstance != null)
                            {
                                unknownInstance.UnknownTypeName = dataProperty.DataType;
                                LoadDataProperties(dataProperty.NestedProperties, unknownInstance);
                                propertyInfo.SetValue(parent, unknownInstance);
                            }
                            else
                            {
                                LoadDataProperties(dataProperty.NestedProperties, instance);
                                propertyInfo.SetValue(parent, instance);
                            }
                        }
                    }
                    else if (_classDataPropertyUtil.IsArrayOfClassDataPropertyAttribute(propertyType))
                    {
                        var instance = System.Activator.CreateInstance(propertyType.GetElementType()) as IUnknownDataProperties;
                        if (instance != null)
                        {
                            var unknownInstance = instance.UnknownInstance;
                            if (unknownInstance != null)
                            {
                                unknownInstance.UnknownTypeName = dataProperty.DataType;
                                LoadDataProperties(dataProperty.NestedProperties, unknownInstance);
                                AddArrayClassDataProperties(arrayClassDataProperties, dataProperty.Name, unknownInstance);
                            }
                            else
                            {
                                LoadDataProperties(dataProperty.NestedProperties, instance);
                                AddArrayClassDataProperties(arrayClassDataProperties, dataProperty.Name, instance);
                            }
                        }
                    }
                    else
                    {
                        // Plain values are assigned as received; PropertyInfo.SetValue throws if
                        // the value cannot be assigned to the property's type.
                        propertyInfo.SetValue(parent, dataProperty.Value);
                    }
                }
                else
                {
                    // Neither type nor name matched, so the record is kept for SaveDataProperties
                    // to write back.
                    unknownDataProperties.Add(dataProperty);
                }
            }

            foreach (var arrayParameter in arrayClassDataProperties)
            {
                if (_classDataPropertyUtil.FindTypeProperty(parent.GetType(), arrayParameter.Key, out var propertyInfo))
                {
                    // Sized to the gathered count; for [a, null, b] this is 3, and Array.Copy
                    // fills it in arrival order with the null in the middle.
                    var propertyArray = System.Activator.CreateInstance(propertyInfo.PropertyType, arrayParameter.Value.Count());
                    Array.Copy(arrayParameter.Value.ToArray(), propertyArray as object[], arrayParameter.Value.Count());
                    propertyInfo.SetValue(parent, propertyArray);
                }
            }



            // The cast is checked; unknown entries are kept only when parent can carry them.
            var unknownPropertyCarrier = parent as IUnknownDataProperties;
            // UnknownData is replaced only when something was left over; otherwise any earlier
            // value stays.
            if (unknownPropertyCarrier != null && unknownDataProperties.Count() > 0)
            {
                unknownPropertyCarrier.UnknownData = unknownDataProperties.ToArray();
            }
        }



        // Exceptions from serialization callbacks do not follow the invocation stack when serializing, so they can be
        // hard to track when sending SOAP messages. So, to enable logging on the relevant source code level, these
        // user actions are provided as optional callback delegates.
        private static Action<ParamsRespBase, Exception> _onCustomSerializationFailure;
        /// <summary>
        /// Static, so one handler covers every ParamsRespBase-derived type and every instance.
        /// </summary>
        public static Action<ParamsRespBase, Exception> OnCustomSerializationFailure { get => _onCustomSerializationFailure; set => _onCustomSerializationFailure = value; }
        private static Action<ParamsRespBase, Exception> _onCustomDeserializationFailure;
        public static Action<ParamsRespBase, Exception> OnCustomDeserializationFailure { get => _onCustomDeserializationFailure; set => _onCustomDeserializationFailure = value; }



        /// <summary>
        /// Runs before DataContractSerializer writes the members, so DataProperties reflects the
        /// property values at that moment.
        /// </summary>
        [OnSerializing()]
        void OnSerializing(StreamingContext streamingContext)
        {
            try
            {
                _classDataPropertyUtil = new ClassDataPropertyUtil();
                DataProperties = SaveDataProperties(this).ToArray();
            }
            catch (Exception ex)
            {
                // The handler runs in its own try so that a throwing handler cannot replace the
                // original exception.
                try
                {
                    _onCustomSerializationFailure?.Invoke(this, ex);
                }
                catch (Exception)
                {
                    // All exceptions are eaten as this failure callback is not important.
                }

                // Rethrows the same exception with its stack trace, so serialization still fails.
                throw;
            }
        }



        /// <summary>
        /// Runs after DataContractSerializer has read the members, so DataProperties and
        /// ExtensionData are already filled.
        /// </summary>
        [OnDeserialized()]
        void OnDeserialized(StreamingContext streamingContext)
        {
            try
            {
                // DataContractSerializer creates the object without running constructors or field
                // initializers, so the field is null until set here.
                _classDataPropertyUtil = new ClassDataPropertyUtil();
                LoadDataProperties(DataProperties, this);
                // The records are applied; the next OnSerializing builds a new list.
                DataProperties = null;
            }
            catch (Exception ex)
            {
                try
                {
                    _onCustomDeserializationFailure?.Invoke(this, ex);
                }
                catch (Exception)
                {
                    // All exceptions are eaten as this failure callback is not important.
                }

                throw;
            }
        }



        public ExtensionDataObject ExtensionData { get; set; }


        /// <summary>
        /// Records that matched no type or property on load; SaveDataProperties appends them on
        /// save.
        /// </summary>
        public DataProperty[] UnknownData { get; set; }
        /// <summary>
        /// Returns a new UnknownParamRespProperty on each call, unlike Polygon and Position, which
        /// return null.
        /// </summary>
        IUnknownClassData IUnknownInstance.UnknownInstance => new UnknownParamRespProperty();
    }
}
