using System.Collections.Generic;
using System.Xml.Serialization;

namespace FENNOLIN.Entity.Xml
{
    /// <summary>
    /// A list of text/value pairs read from the option XML files (sizes, formats, time zones) or
    /// built in code, for drop-down lists.
    /// </summary>
    [XmlRoot("Items")]
    public class XmlItems
    {
        [XmlElement("Item")]
        public List<Item> Items { get; set; } = new List<Item>();
    }

    public class Item
    {
        public Item() { }

        public Item(string text, string value)
        {
            Text = text;
            Value = value;
        }

        [XmlAttribute]
        public string Text { get; set; }

        [XmlAttribute]
        public string Value { get; set; }
    }
}
