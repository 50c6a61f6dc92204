using System.IO;
using System.Xml.Serialization;

namespace FENNOLIN.DL.XML
{
    /// <summary>
    /// Reads an object from XML text, as the localized option lists are stored.
    /// </summary>
    public static class XMLString
    {
        public static T Load<T>(string xml)
        {
            using (var reader = new StringReader(xml))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }
    }

    /// <summary>
    /// Reads an object from an XML file, as the default option files are stored.
    /// </summary>
    public static class XmlFile
    {
        public static T Load<T>(string path)
        {
            using (var reader = File.OpenText(path))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }
    }
}
