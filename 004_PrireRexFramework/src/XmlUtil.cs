/*
 * Converts objects to and from XML text with XmlSerializer: the Type-based helpers build a
 * serializer for the given type and delegate to the lower-level methods, which read from a
 * TextReader or write indented XML into an in-memory buffer and decode it back to a string.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace PrireRex.Framework
{
    public class XmlUtil
    {
        public static object Deserialize(XmlSerializer serializer, TextReader tr, string objectNamespace)
        {
            var result = serializer.Deserialize(tr);
            return result;
        }

        public static object Deserializer(string xml, Type type)
        {
            var sr = new StringReader(xml);
            var serializer = new XmlSerializer(type);
            return Deserialize(serializer, sr, type.Namespace);
        }

        public static string Serialize(XmlSerializer serializer, Encoding encoding,XmlSerializerNamespaces ns,bool omitDeclaration, object objectToSerialize)
        {
            var stream = new MemoryStream();
            var xmlwritersetting = new XmlWriterSettings();
            xmlwritersetting.Indent = true;
            xmlwritersetting.OmitXmlDeclaration = omitDeclaration;
            xmlwritersetting.Encoding = encoding;
            XmlWriter writer = XmlWriter.Create(stream, xmlwritersetting);
            serializer.Serialize(writer, objectToSerialize, ns);
            // Flushing pushes buffered output into the stream before its bytes are read.
            writer.Flush();
            // Decodes with the same encoding the writer was given.
            return encoding.GetString(stream.ToArray());
        }

        public static string Serializer(Type type, object obj)
        {
            var emptyNamepsaces = new XmlSerializerNamespaces();
            // Binds one namespace to the empty prefix, making it the default namespace of the
            // output.
            emptyNamepsaces.Add("", "http://schemas.ali.com/lib/");
            var serializer = new XmlSerializer(type);
            // Keeps the XML declaration; Encoding.Default depends on the platform.
            return Serialize(serializer, Encoding.Default, emptyNamepsaces, false, obj);
        }
    }
}
