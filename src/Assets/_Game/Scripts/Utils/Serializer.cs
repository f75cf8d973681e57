/*
 * Converts objects to and from XML strings with XmlSerializer, building a new serializer for type
 * T on every call.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;


public class Serializer
{
    public static string SerializeObjectToString<T>(T obj)
    {
        string stringWriter = null;
        using (StringWriter textWriter = new StringWriter())
        {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
            // The XmlTextWriter writes into textWriter, whose contents are read after Serialize
            // returns.
            xmlSerializer.Serialize(new XmlTextWriter(textWriter), obj);
            stringWriter = textWriter.ToString();
        }

        return stringWriter;
    }

    public static T DeserializeStringToObject<T>(string xml)
    {
        T result;
        using (var stringReader = new StringReader(xml))
        {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
            XmlTextReader xmlReader = new XmlTextReader(stringReader);
            // A null resolver keeps the reader from resolving external references while reading
            // the input.
            xmlReader.XmlResolver = null;
            // XmlSerializer throws InvalidOperationException if the XML does not match T.
            result = (T)xmlSerializer.Deserialize(xmlReader);
        }

        return result;
    }
}
