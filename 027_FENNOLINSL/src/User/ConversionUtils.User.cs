using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;
using System.Xml;
using System.Xml.Linq;
using FENNOLIN.SL.User.Messages;

namespace FENNOLIN.SL.Extension
{
    /// <summary>
    /// The conversions only the User handlers call: option lists for the new-message and profile
    /// pages, the tracking-key form controls, the grid-header section of an XML settings file,
    /// and row striping.
    /// </summary>
    public static partial class ConversionUtils
    {
        /// <summary>
        /// HTML option elements for the choices, the one whose value equals value selected.
        /// </summary>
        public static string CreateOptionList(string value, IEnumerable<SelectListItem> source)
        {
            var html = new StringBuilder();
            foreach (var item in source ?? Enumerable.Empty<SelectListItem>())
            {
                html.Append(Option(item.Value, item.Text, item.Value == value));
            }
            return html.ToString();
        }

        /// <summary>
        /// HTML option elements for value/text pairs, none selected.
        /// </summary>
        public static string CreateOption(Dictionary<string, string> items)
        {
            return string.Concat(items.Select(i => Option(i.Key, i.Value, false)));
        }

        private static string Option(string value, string text, bool selected)
        {
            return string.Format("<option value=\"{0}\"{1}>{2}</option>", HttpUtility.HtmlAttributeEncode(value),
                selected ? " selected=\"selected\"" : string.Empty, HttpUtility.HtmlEncode(text));
        }

        /// <summary>
        /// A reader over the first element named name in the XML file (its whole subtree).
        /// </summary>
        public static XmlTextReader GetXmlTextByName(string filePath, string name)
        {
            XElement section = XDocument.Load(filePath).Descendants().First(e => e.Name.LocalName == name);
            return new XmlTextReader(new StringReader(section.ToString()));
        }

        public static bool IsOdd(this int value) => value % 2 != 0;

        /// <summary>
        /// A data source (key to name) as text pairs, an empty first entry when withEmpty.
        /// </summary>
        public static Dictionary<string, string> ConvertDataSourcesToDictionary(this object dataSource, bool withEmpty = false)
        {
            var result = new Dictionary<string, string>();
            if (withEmpty)
            {
                result.Add(string.Empty, string.Empty);
            }
            if (dataSource is System.Collections.IDictionary items)
            {
                foreach (System.Collections.DictionaryEntry item in items)
                {
                    result[item.Key.ConvertToString()] = item.Value.ConvertToString();
                }
            }
            return result;
        }

        /// <summary>
        /// A text box; an attribute with a null value is written bare (e.g. required).
        /// </summary>
        public static MvcHtmlString GartevioInput(string name, string value, Dictionary<string, string> attributes, string cssClass)
        {
            return Tag("input", name, cssClass, attributes, null, value);
        }

        public static MvcHtmlString GartevioTextArea(string name, string value, Dictionary<string, string> attributes, string cssClass)
        {
            return Tag("textarea", name, cssClass, attributes, HttpUtility.HtmlEncode(value));
        }

        /// <summary>
        /// A select of the options (value to text), the one whose value is selectedValue selected.
        /// </summary>
        public static MvcHtmlString GartevioDropdown(string name, string selectedValue, Dictionary<string, string> options, Dictionary<string, string> attributes)
        {
            string items = string.Concat((options ?? new Dictionary<string, string>()).Select(o => Option(o.Key, o.Value, o.Key == selectedValue)));
            return Tag("select", name, "form-control", attributes, items);
        }

        public static MvcHtmlString GartevioLabel(string id, string text, string forName, bool required)
        {
            return MvcHtmlString.Create(string.Format("<label id=\"{0}\" for=\"{1}\">{2}{3}</label>", HttpUtility.HtmlAttributeEncode(id),
                HttpUtility.HtmlAttributeEncode(forName), HttpUtility.HtmlEncode(text), required ? " <span class=\"required\">*</span>" : string.Empty));
        }

        public static MvcHtmlString CreateSpan(this string value, string id)
        {
            return MvcHtmlString.Create(string.Format("<span id=\"{0}\">{1}</span>", HttpUtility.HtmlAttributeEncode(id), HttpUtility.HtmlEncode(value)));
        }

        /// <summary>
        /// One form group per control: its label, then its input.
        /// </summary>
        public static MvcHtmlString CreateFormGroup(List<TrackingInfoFormModel> controls)
        {
            return MvcHtmlString.Create(string.Concat(controls.Select(c => string.Format("<div class=\"form-group\">{0}{1}</div>", c.Label, c.ControlAction))));
        }

        /// <summary>
        /// The controls laid out by template: {0} the label, {1} the shown value, {2} the input.
        /// </summary>
        public static string CreateFormGroup(List<TrackingInfoFormModel> controls, string template)
        {
            return string.Concat(controls.Select(c => string.Format(template, c.Label, c.ControlDisplay, c.ControlAction)));
        }

        private static MvcHtmlString Tag(string tag, string name, string cssClass, Dictionary<string, string> attributes, string inner, string value = null)
        {
            var html = new StringBuilder("<" + tag);
            html.AppendFormat(" id=\"{0}\" name=\"{0}\" class=\"{1}\"", HttpUtility.HtmlAttributeEncode(name), HttpUtility.HtmlAttributeEncode(cssClass));
            if (value != null)
            {
                html.AppendFormat(" value=\"{0}\"", HttpUtility.HtmlAttributeEncode(value));
            }
            foreach (var a in attributes ?? new Dictionary<string, string>())
            {
                html.Append(a.Value == null ? " " + a.Key : string.Format(" {0}=\"{1}\"", a.Key, HttpUtility.HtmlAttributeEncode(a.Value)));
            }
            html.Append(inner == null ? " />" : ">" + inner + "</" + tag + ">");
            return MvcHtmlString.Create(html.ToString());
        }
    }
}
