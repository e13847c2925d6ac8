using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Xml.Serialization;

namespace WELNEVEL.Commons.Extensions.SerializationExtensions
{
    /// <summary>
    /// Binary, XML and JSON copying helpers. Every binary read goes through TypeBinder bound to the
    /// requested type.
    /// </summary>
    public static class SerializationExtensions
    {
        /// <summary>
        ///     Deserializes an object.
        /// </summary>
        /// <typeparam name="T">The object type.</typeparam>
        /// <param name="fileName">Name of the file.</param>
        /// <returns></returns>
        public static T DeserializeBin<T>(string fileName)
        {
            // A null binder leaves only the standard lookup and the fallback to T's assembly.
            return DeserializeBin<T>(fileName, null);
        }

        /// <summary>
        ///     Deserializes an object.
        /// </summary>
        /// <typeparam name="T">The object type.</typeparam>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="binder">The serialization binder.</param>
        /// <returns></returns>
        public static T DeserializeBin<T>(string fileName, System.Runtime.Serialization.SerializationBinder binder)
        {
            // The file is closed after reading, also when deserialization throws.
            using (Stream stream = File.OpenRead(fileName))
                return DeserializeBin<T>(stream, binder);
        }

        /// <summary>
        ///     Deserializes an object.
        /// </summary>
        /// <typeparam name="T">The object type.</typeparam>
        /// <param name="stream">The stream.</param>
        /// <returns></returns>
        public static T DeserializeBin<T>(Stream stream)
        {
            return DeserializeBin<T>(stream, null);
        }

        /// <summary>
        ///     Deserializes an object.
        /// </summary>
        /// <typeparam name="T">The object type.</typeparam>
        /// <param name="stream">The stream.</param>
        /// <param name="binder">The serialization binder.</param>
        /// <returns></returns>
        [Obsolete("Obsolete")]
        public static T DeserializeBin<T>(Stream stream, System.Runtime.Serialization.SerializationBinder binder)
        {
            // TypeBinder gets T so type names that fail normal resolution can still be found in
            // T's assembly. The caller's binder is only asked after that.
            BinaryFormatter formatter = new BinaryFormatter { Binder = new TypeBinder(typeof(T), binder) };
            // The cast throws InvalidCastException when the stored root object is not a T.
            return (T)formatter.Deserialize(stream);
        }

        /// <summary>
        ///     Serializes an object.
        /// </summary>
        /// <typeparam name="T">The object type.</typeparam>
        /// <param name="graph">The object to serialize.</param>
        /// <param name="fileName">Name of the file.</param>
        public static void SerializeToBin<T>(this T graph, string fileName)
        {
            // The graph is fully serialized to memory before File.Create runs, so a serialization
            // failure leaves any existing file untouched.
            using (Stream stream1 = SerializeToBin(graph))
            using (Stream stream2 = File.Create(fileName))
                stream1.CopyTo(stream2);
        }

        /// <summary>
        ///     Serializes an object.
        /// </summary>
        /// <typeparam name="T">The object type.</typeparam>
        /// <param name="graph">The object to serialize.</param>
        /// <returns></returns>
        [Obsolete("Obsolete")]
        public static Stream SerializeToBin<T>(this T graph)
        {
            MemoryStream stream = new MemoryStream();
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(stream, graph);
            // Rewound so the caller reads from the start. The caller owns the returned stream and
            // must dispose it.
            stream.Position = 0;

            return stream;
        }


        /// <summary>
        ///     Does a deep copy (clone) of an object.
        /// </summary>
        /// <typeparam name="T">The object type.</typeparam>
        /// <param name="obj">The object to clone.</param>
        /// <returns></returns>
        /// <remarks>
        ///     <para>
        ///         This only works if the object and all its properties are (or can be) marked as serializable, or are one of the
        ///         primitive types.
        ///         No code is invoked during the cloning process (such as constructors).
        ///     </para>
        ///     <para>
        ///         <a href ="https://stackoverflow.com/questions/78536/deep-cloning-objects">From StackOverflow</a>
        ///     </para>
        /// </remarks>
        public static T DeepCloneBin<T>(this T obj)
        {
            return DeepCloneBin<T>(obj, null);
        }

        /// <summary>
        ///     Does a deep copy (clone) of an object.
        /// </summary>
        /// <typeparam name="T">The object type.</typeparam>
        /// <param name="obj">The object to clone.</param>
        /// <param name="binder">The serialization binder.</param>
        /// <returns></returns>
        /// <remarks>
        ///     <para>
        ///         This only works if the object and all its properties are (or can be) marked as serializable, or are one of the
        ///         primitive types.
        ///         No code is invoked during the cloning process (such as constructors).
        ///     </para>
        ///     <para>
        ///         <a href ="https://stackoverflow.com/questions/78536/deep-cloning-objects">From StackOverflow</a>
        ///     </para>
        /// </remarks>
        public static T DeepCloneBin<T>(this T obj, System.Runtime.Serialization.SerializationBinder binder)
        {
            // The round trip stays in memory, and the same binder rules as DeserializeBin apply on
            // the way back.
            using (Stream stream = SerializeToBin(obj))
                return DeserializeBin<T>(stream, binder);
        }

        /// <summary>
        ///     Try to Clone a object by Reflection deeply, better use XmlDeepClone instead
        /// </summary>
        /// <typeparam name="T">Any Type</typeparam>
        /// <param name="objClone">Object to Clone</param>
        /// <returns>New cloned Object</returns>
        public static T DeepCloneByReflection<T>(this T objClone)
        {
            return ObjectUtils.DeepCopyByReflection<T>(objClone);
        }

        /// <summary>
        ///     Try to Clone a object by Reflection deeply, better use XmlDeepClone instead
        /// </summary>
        /// <param name="objClone">Object to Clone</param>
        /// <returns>New cloned Object</returns>
        public static object DeepCloneByReflection(this object objClone)
        {
            return ObjectUtils.DeepCopyByReflection<object>(objClone);
        }

        public static string SeralizeObjectToXML(object obj)
        {
            return ObjectUtils.SeralizeObjectToXML(obj);
        }

        public static string SeralizeObjectToXML<T>(this T obj)
        {
            return ObjectUtils.SeralizeObjectToXML<T>(obj);
        }

        public static T XmlDeepClone<T>(this T objClone)
           where T : new()
        {
            return ObjectUtils.CloneByXmlSerialization<T>(objClone);
        }

        public static T XmlDeepClone<T>(this T objClone, Type classType, string[] ignoredFields) where T : new()
        {
            return ObjectUtils.CloneByXmlSerialization<T>(objClone, classType, ignoredFields);
        }

        public static object XmlDeepClone(this object objClone, Type classType, string[] ignoredFields)
        {
            return ObjectUtils.CloneByXmlSerialization<object>(objClone, classType, ignoredFields);
        }

        public static object XmlDeepClone(this object objClone)
        {
            return ObjectUtils.CloneByXmlSerialization<object>(objClone);
        }

        public static object JSONDeepClone(this object objClone, Newtonsoft.Json.TypeNameHandling typeNameHandling)
        {
            return ObjectUtils.CloneByJSONSerialization<object>(objClone, typeNameHandling);
        }

        /// <summary>
        ///     The TypeBinder class.
        /// </summary>
        private sealed class TypeBinder : System.Runtime.Serialization.SerializationBinder
        {
            /// <summary>
            /// Either field may be null. A null type skips the fallback to its assembly, and a null
            /// binder skips the last lookup.
            /// </summary>
            private readonly Type _type;
            private readonly System.Runtime.Serialization.SerializationBinder _binder;

            /// <summary>
            ///     Initializes a new instance of the <see cref="TypeBinder" /> class.
            /// </summary>
            /// <param name="type">The type.</param>
            public TypeBinder(Type type)
                : this(type, null)
            {
            }

            /// <summary>
            ///     Initializes a new instance of the <see cref="TypeBinder" /> class.
            /// </summary>
            /// <param name="binder">The binder.</param>
            public TypeBinder(System.Runtime.Serialization.SerializationBinder binder)
                : this(null, binder)
            {
            }

            /// <summary>
            ///     Initializes a new instance of the <see cref="TypeBinder" /> class.
            /// </summary>
            /// <param name="type">The type.</param>
            /// <param name="binder">The binder.</param>
            public TypeBinder(Type type, System.Runtime.Serialization.SerializationBinder binder)
            {
                _type = type;
                _binder = binder;
            }

            /// <summary>
            ///     When overridden in a derived class, controls the binding of
            ///     a serialized object to a type.
            /// </summary>
            /// <param name="assemblyName">Specifies the assembly name of the serialized object.</param>
            /// <param name="typeName">Specifies the type name of the serialized object.</param>
            /// <returns>
            ///     The type of the object the formatter creates a new instance of.
            /// </returns>
            public override Type BindToType(string assemblyName, string typeName)
            {
                // Normal resolution comes first, from the recorded names: type "Ns.Item" in
                // assembly "Lib" is looked up as "Ns.Item, Lib".
                Type resultType = Type.GetType(string.Format("{0}, {1}", typeName, assemblyName));

                // Fallback when the recorded name does not resolve, such as an assembly of another
                // version. An exact name match to the bound type returns it; otherwise the same
                // type name is searched in that type's assembly, ignoring the recorded assembly.
                if (resultType == null && _type != null)
                {
                    if (_type.FullName == typeName && _type.Assembly.FullName == assemblyName)
                        resultType = _type;
                    else
                        resultType = _type.Assembly.GetType(typeName);
                }

                // The caller's binder is consulted only when both earlier lookups fail, so it
                // cannot override a type that resolves normally.
                if (resultType == null && _binder != null)
                    resultType = _binder.BindToType(assemblyName, typeName);

                // Fails here rather than returning null, with both names in the message.
                if (resultType == null)
                    throw new System.Runtime.Serialization.SerializationException(
                       string.Format(
                          "The type '{0}, {1}' was not found",
                          typeName, assemblyName));

                return resultType;
            }
        }
    }
}
