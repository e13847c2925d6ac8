/*
 * Copies and converts objects four ways: XML through XmlSerializer, JSON through Newtonsoft.Json,
 * the binary formatter, and a reflection walk over fields. The XML methods set the thread culture
 * to en-US for the call and put the caller's culture back in finally, even when serialization
 * throws. The serializing overloads share a cache of serializers. The clone methods round-trip an
 * object by passing a serializer's output straight to the matching deserializer with the object's
 * runtime type. The reflection copy keeps a per-thread map from originals to copies, so shared and
 * cyclic references stay shared and cyclic in the copy.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Json;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using Newtonsoft.Json;

#nullable enable

namespace WELNEVEL.Commons.Extensions.SerializationExtensions;

public static class ObjectUtils
{
    /// <summary>
    /// Serializers built by the full SeralizeObjectToXML overload, keyed by runtime type, class
    /// type and ignored member names; entries are never removed.
    /// </summary>
    private static readonly ConcurrentDictionary<string, XmlSerializer> SerializerCache = new();

    /// <summary>
    /// Original-to-copy map for the reflection copy in progress, compared by reference. It is null
    /// outside DeepCopyByReflection, and ThreadStatic gives each thread its own.
    /// </summary>
    [ThreadStatic] private static Dictionary<object, object>? _copies;
    /// <summary>
    ///  This function creates object of type T from serialized data in xmlData string. Type T is used to deserialize data.
    /// </summary>
    /// 
    /// <param name="xmlData">Serialized data in string.</param>
    /// 
    public static T? DeserializeXML<T>(string xmlData) where T : new()
    {
        // Null or empty input returns default(T) without parsing; the Type overload below has no
        // such check.
        if(string.IsNullOrEmpty(xmlData))
            return default;

        var culture = Thread.CurrentThread.CurrentCulture;
        try
        {
            Thread.CurrentThread.CurrentCulture = new("en-US");
            TextReader reader = new StringReader(xmlData);
            var serializer = new XmlSerializer(typeof(T));
            var obj = (T) serializer.Deserialize(reader);

            return obj ?? default;
        }
        finally
        {
            Thread.CurrentThread.CurrentCulture = culture;
        }
    }

    public static object? DeserializeXML(Type type, string xmlData)
    {
        var culture = Thread.CurrentThread.CurrentCulture;
        try
        {
            Thread.CurrentThread.CurrentCulture = new("en-US");
            TextReader reader = new StringReader(xmlData);
            var serializer = new XmlSerializer(type);
            return serializer.Deserialize(reader);
        }
        finally
        {
            Thread.CurrentThread.CurrentCulture = culture;
        }
    }

    public static string? SeralizeObjectToXML<T>(T xmlObject, Type? classType, string[]? ignoredFields)
    {
        var culture = Thread.CurrentThread.CurrentCulture;
        try
        {
            Thread.CurrentThread.CurrentCulture = new("en-US");
            var attributeOverrides = new XmlAttributeOverrides();
            // Overrides apply only when a class type and at least one name are both given, and
            // empty names are skipped. Each name hides that member of classType from the XML.
            if(ignoredFields is {Length: > 0} && classType != null)
            {
                foreach(var ignoredField in ignoredFields)
                {
                    if (string.IsNullOrEmpty(ignoredField))
                        continue;
                    var attrs = new XmlAttributes {XmlIgnore = true};
                    attributeOverrides.Add(classType, ignoredField, attrs);
                }
            }

            var stringBuilder = new System.Text.StringBuilder();
            // For runtime type Foo, class type Foo and names A and B, the key is Foo's
            // assembly-qualified name twice, then A and B, all joined by bars. The factory runs
            // only for an unseen key, so the overrides built above take effect only when a
            // serializer is first made for that key.
            var cacheKey = xmlObject.GetType().AssemblyQualifiedName + "|" + classType?.AssemblyQualifiedName + "|" + string.Join("|", ignoredFields ?? Array.Empty<string>());
            var xmlSerializer = SerializerCache.GetOrAdd(cacheKey, _ => new XmlSerializer(type: xmlObject.GetType(), overrides: attributeOverrides));
            var settings = new XmlWriterSettings();
            var stringWriter = XmlWriter.Create(stringBuilder, settings);
            xmlSerializer.Serialize(stringWriter, xmlObject);
            return stringBuilder.ToString();
        }
        finally
        {
            Thread.CurrentThread.CurrentCulture = culture;
        }
    }

    public static string? SeralizeObjectToXML<T>(T xmlObject)
    {
        return SeralizeObjectToXML(xmlObject, null, null);
    }
    public static string? SeralizeObjectToXML(object? xmlObject)
    {
        return SeralizeObjectToXML<object>(xmlObject, null, null);
    }
        
    public static object? DeserializeJSON(Type type, string JsonData, TypeNameHandling typeNameHandling)
    {
        return JsonConvert.DeserializeObject(value: JsonData, type: type, settings: new() {TypeNameHandling = typeNameHandling});
    }

    public static string? SerializeObjectToJSON(object? jsonObject, TypeNameHandling typeNameHandling)
    {
        return JsonConvert.SerializeObject(value: jsonObject, formatting: Newtonsoft.Json.Formatting.None, settings: new() {TypeNameHandling = typeNameHandling});
    }
            
    /// <summary>
    /// Round-trips through XML with the runtime type. Members hidden by ignoredFields are not
    /// written, so the clone keeps whatever values its parameterless constructor gives them.
    /// </summary>
    public static T? CloneByXmlSerialization<T>(T objClone, Type? classType, string[]? ignoredFields) where T : new()
    {            
        var xml = SeralizeObjectToXML(objClone, classType, ignoredFields);
        return (T?)DeserializeXML(objClone.GetType(), xml);
    }

    /// <summary>
    /// Round-trips through JSON with the same TypeNameHandling on both sides, so $type metadata
    /// written on the way out is also read back.
    /// </summary>
    public static T? CloneByJSONSerialization<T>(T objClone, TypeNameHandling typeNameHandling)
    {
        var json = SerializeObjectToJSON(objClone, typeNameHandling);
        return (T?)DeserializeJSON(objClone.GetType(), json, typeNameHandling);
    }
    public static T? CloneByXmlSerialization<T>(T objClone) where T : new()
    {
        return CloneByXmlSerialization(objClone, null, null);
    }

    [Obsolete("Obsolete")]
    public static T? CloneBySerialization<T>(T source)
    {
        // Checks the static type T for the Serializable flag before the null check, so a null
        // source of a type without that flag still throws.
        if (!typeof(T).IsSerializable)
        {
            throw new ArgumentException("The type must be serializable.", "source");
        }

        if (source == null)
        {
            return default;
        }

        IFormatter formatter = new BinaryFormatter();
        Stream stream = new MemoryStream();
        using (stream)
        {
            formatter.Serialize(stream, source);
            stream.Seek(0, SeekOrigin.Begin);
            return (T) formatter.Deserialize(stream);
        }
    }

    public static T DeepCopyByReflection<T>(T obj)
    {
        if (obj == null)
            throw new ArgumentNullException("Object cannot be null");
        // The outer map is saved here and restored in finally, so a nested call gets its own map
        // and the thread is left as it was.
        var previous = _copies;
        _copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        try
        {
            return (T)Process(obj);
        }
        finally
        {
            _copies = previous;
        }
    }

    private static object? Process(object? obj)
    {
        if (obj == null)
            return null;
        // An object seen before returns its existing copy, which keeps shared references shared
        // and stops a cycle from recursing forever.
        if (_copies != null && _copies.TryGetValue(obj, out var existing))
            return existing;
        Type type = obj.GetType();

        if (type.IsValueType || type == typeof(string))
        {
            return obj;
        }
        else if (type.IsArray)
        {
            Type? elementType = type.GetElementType();
            var array = obj as System.Array;
            System.Array copied = System.Array.CreateInstance(elementType!, array!.Length);
            // The copy is registered before its elements are processed, so an element that points
            // back to this array resolves to the copy.
            _copies?.TryAdd(obj, copied);
            for (int i = 0; i < array.Length; i++)
            {
                copied.SetValue(Process(array.GetValue(i)), i);
            }
            return Convert.ChangeType(copied, obj.GetType());
        }
        else if (type.IsClass)
        {
            // Needs a parameterless constructor. The new instance is registered before its fields
            // are filled, for the same cycle reason as arrays.
            object? toret = Activator.CreateInstance(obj.GetType());
            _copies?.TryAdd(obj, toret!);
            FieldInfo[] fields = GetAllInstanceFields(type);
            foreach (FieldInfo field in fields)
            {
                object? fieldValue = field.GetValue(obj);
                // The backing field of a field-like event has the event's name, so its delegate is
                // copied as the same reference and is not walked.
                if (obj.GetType().GetEvent(field.Name) != null)
                {
                    field.SetValue(toret, fieldValue); 
                    continue; // not necessary to process events
                }
                field.SetValue(toret, Process(fieldValue));
            }
            return toret;
        }
        else
            throw new ArgumentException("Unknown type");
    }

    /// <summary>
    /// Walks from the type up to object, taking only the fields each level declares, so private
    /// fields of base classes are included, each once.
    /// </summary>
    private static FieldInfo[] GetAllInstanceFields(Type type)
    {
        var result = new List<FieldInfo>();
        for (Type? t = type; t != null; t = t.BaseType)
            result.AddRange(t.GetFields(BindingFlags.Public | BindingFlags.NonPublic |
                        BindingFlags.Instance | BindingFlags.DeclaredOnly));
        return result.ToArray();
    }

    static bool IsEvent(object? o, FileInfo fi)
    {
        return o!.GetType().GetEvent(fi.Name) != null;
    }
}
