using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Installer.Mac.Utilities
{
    public class XmlUtility
    {
        /// <summary>
        /// Deserialize xml file to type T object.
        /// </summary>
        /// <typeparam name="T">The type of parcing target object.</typeparam>
        /// <param name="filePath">The xml file path.</param>
        /// <returns>Parced object.</returns>
        public static T LoadFromFile<T>(string filePath) where T : class
        {
            // XmlSerializer is built before the existence check, so a type that cannot be
            // serialized fails even when the file is missing.
            T obj = default;
            var serializer = new XmlSerializer(typeof(T));

            if (!File.Exists(filePath))
            {
                throw new FileNotFoundException();
            }

            using (FileStream filestream = new FileStream(filePath, FileMode.Open))
            {
                // When the root element deserializes into a type other than T, the result is null
                // instead of an exception.
                obj = serializer.Deserialize(filestream) as T;
            }

            return obj;
        }

        /// <summary>
        /// Serialize given object to a xml file.
        /// </summary>
        /// <param name="filePath">The output xml file path.</param>
        /// <param name="obj">The target obj.</param>
        /// <param name="type">The type of obj.</param>
        public static void SaveToFile(string filePath, object obj, Type type)
        {
            var serializer = new System.Xml.Serialization.XmlSerializer(type);
            var setting = new XmlWriterSettings();
            setting.OmitXmlDeclaration = false;
            // XmlWriter.Create overwrites an existing file at the path.
            using (var writer = XmlWriter.Create(filePath, setting))
            {
                serializer.Serialize(writer, obj);
            }
        }
    }
}
