// Stand-in for the DoNet.Common library (DoNet.Common.Serialization): JSON on the framework's DataContractJsonSerializer,
// XML on XmlSerializer.
using System;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Xml.Serialization;

namespace DoNet.Common.Serialization
{
    public static class JSon
    {
        public static string ModelToJson(object obj, params Type[] knownTypes)
        {
            using (var stream = new MemoryStream())
            {
                Serializer(obj.GetType(), knownTypes).WriteObject(stream, obj);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public static T JsonToModel<T>(string json)
        {
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(json)))
            {
                return (T)Serializer(typeof(T), null).ReadObject(stream);
            }
        }

        private static DataContractJsonSerializer Serializer(Type type, Type[] knownTypes)
        {
            return new DataContractJsonSerializer(type, new DataContractJsonSerializerSettings { KnownTypes = knownTypes, UseSimpleDictionaryFormat = true });
        }
    }

    public static class FormatterHelper
    {
        public static void XMLSerObject(object obj, string path)
        {
            using (var stream = File.Create(path))
            {
                new XmlSerializer(obj.GetType()).Serialize(stream, obj);
            }
        }

        /// <summary>
        /// Null when the file is missing or can't be read as the type.
        /// </summary>
        public static object XMLDerObject(Type type, string path)
        {
            try
            {
                using (var stream = File.OpenRead(path))
                {
                    return new XmlSerializer(type).Deserialize(stream);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static string XMLSerObjectToString(object obj)
        {
            using (var writer = new StringWriter())
            {
                new XmlSerializer(obj.GetType()).Serialize(writer, obj);
                return writer.ToString();
            }
        }

        public static T XMLDerObjectFromString<T>(string xml)
        {
            using (var reader = new StringReader(xml))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }
    }
}
