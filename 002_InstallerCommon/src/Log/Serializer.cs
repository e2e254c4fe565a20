/*
 * Writes an object to an XML file and reads it back with DataContractSerializer. Both directions
 * throw FormatException before touching the file when the type lacks DataContractAttribute.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;

namespace Installer.Common.Log
{
    public class Serializer
    {
        public static void SerializeAsXml<T>(string xmlFile, T obj)
        {
            if (!typeof(T).GetCustomAttributes(typeof(DataContractAttribute), true).Any())
                throw new FormatException("Serializer has assumed that T must have DataContract attribute, and could be serialized as Xml.");

            // File.Create truncates an existing file. The using blocks close the writer and the
            // stream even if WriteObject throws.
            using (var stream = File.Create(xmlFile))
            using (var writer = XmlWriter.Create(stream))
            {
                DataContractSerializer serializer = new DataContractSerializer(typeof(T));
                serializer.WriteObject(writer, obj);
                writer.Flush();
            }
        }

        public static T DeserializeFromXml<T>(string xmlFile)
        {
            if (!typeof(T).GetCustomAttributes(typeof(DataContractAttribute), true).Any())
                throw new FormatException("Serializer has assumed that T must have DataContract attribute, and could be deserialized from Xml.");

            // The file must already exist, because FileMode.Open throws otherwise. ReadObject
            // fails on XML whose root doesn't match T's contract.
            using (var stream = File.Open(xmlFile, FileMode.Open, FileAccess.Read))
            using (var reader = XmlReader.Create(stream))
            {
                DataContractSerializer serializer = new DataContractSerializer(typeof(T));
                return (T)serializer.ReadObject(reader);
            }
        }
    }
}
