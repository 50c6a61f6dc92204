using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;
using System.Xml;
using System.Xml.Linq;
using FENNOLIN.Entity.Msg;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.User.Messages;
using Newtonsoft.Json;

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
                html.Append(UserOption(item.Value, item.Text, item.Value == value));
            }
            return html.ToString();
        }

        /// <summary>
        /// HTML option elements for value/text pairs, none selected.
        /// </summary>
        public static string CreateOption(Dictionary<string, string> items)
        {
            return ToDropDownHtml(items);
        }

        private static string UserOption(string value, string text, bool selected)
        {
            return string.Format("<option value=\"{0}\"{1}>{2}</option>", HttpUtility.HtmlAttributeEncode(value),
                selected ? " selected=\"selected\"" : string.Empty, HttpUtility.HtmlEncode(text));
        }

        /// <summary>
        /// A reader over the XML file defaultPath\name.xml (as GetXmlByName names its files).
        /// </summary>
        public static XmlTextReader GetXmlTextByName(string defaultPath, string name) => new XmlTextReader(defaultPath + "\\" + name + ".xml");

        public static bool IsOdd(this int value) => value % 2 != 0;

        /// <summary>
        /// The role number (Types.Role: 1 system admin … 4 standard user) whose display text the
        /// role claim holds, in any letter case; 0 when it names none. The claim alone decides,
        /// so the user ID is not read.
        /// </summary>
        public static int GetRoleID(string roleClaim, long userID)
        {
            foreach (FENNOLIN.Entity.Types.Role role in System.Enum.GetValues(typeof(FENNOLIN.Entity.Types.Role)))
            {
                var field = typeof(FENNOLIN.Entity.Types.Role).GetField(role.ToString());
                var description = (System.ComponentModel.DescriptionAttribute)System.Attribute.GetCustomAttribute(field, typeof(System.ComponentModel.DescriptionAttribute));
                if (string.Equals(description?.Description, (roleClaim ?? string.Empty).Trim(), System.StringComparison.OrdinalIgnoreCase))
                {
                    return (int)role;
                }
            }
            return 0;
        }

        // Localized names the User grids read off IDs, in the extension form their callers use.
        public static string ContactType(this int contactTypeID) => Localize.ContactType(contactTypeID);

        public static string AddressType(this int addrTypeID) => Localize.AddressType(addrTypeID);

        public static string DocType(this int docTypeID) => Localize.DocType(docTypeID);

        public static string MergeStatus(this string status) => Localize.MergeStatus(status);

        public static System.Collections.IDictionary TokenGrpList(this System.Collections.IDictionary dataSource) => Localize.TokenGrpList(dataSource);

        public static System.Collections.IDictionary DocTypeList(this System.Collections.IDictionary dataSource) => Localize.DocTypeList(dataSource);

        /// <summary>
        /// An address book list read as "id||name" entries (IObjRetrieval.GetAddressBookList) as an
        /// option list, item first when given.
        /// </summary>
        public static FENNOLIN.Entity.Xml.XmlItems ConvertDataSourcesToXml(this string[] dataSource, FENNOLIN.Entity.Xml.Item item = null, string attrib = "")
        {
            var entries = new System.Collections.Specialized.OrderedDictionary();
            foreach (var entry in dataSource)
            {
                var parts = entry.Split(new[] { "||" }, System.StringSplitOptions.None);
                entries[parts[0]] = parts.Length > 1 ? parts[1] : string.Empty;
            }
            return entries.ConvertDataSourcesToXml(item, attrib);
        }

        /// <summary>
        /// One button per entry (key as its id, value as its text) that runs the script on click.
        /// </summary>
        public static string ToDropDownButtonHtml(this Dictionary<string, string> items, string onClick)
        {
            return string.Concat(items.Select(i => string.Format("<button type=\"button\" class=\"dropdown-item\" id=\"{0}\" onclick=\"{1}\">{2}</button>",
                HttpUtility.HtmlAttributeEncode(i.Key), HttpUtility.HtmlAttributeEncode(onClick), HttpUtility.HtmlEncode(i.Value))));
        }

        /// <summary>
        /// Tree nodes (e.g. the domain's document folders) as menu entries with the given icon.
        /// </summary>
        public static List<MenuViewModel> ToMenuViewModel(this List<FENNOLIN.BP.TvNode> nodes, string icon)
        {
            return nodes.Select(n => new MenuViewModel
            {
                Value = n.Value,
                Text = n.Name,
                Category = n.Category,
                DisabledField = true,
                Icon = icon
            }).ToList();
        }

        /// <summary>
        /// The chosen server documents as document rows of a new message, each read by its ID.
        /// </summary>
        public static List<OBDocumentVM> CreateOBDocument(this List<long> documentIds, FENNOLIN.BP.IF.Retr.IObjRetrieval objRetrieval)
        {
            return documentIds.Select(id =>
            {
                var document = objRetrieval.GetDocument(id);
                return new OBDocumentVM
                {
                    DocumentIDVM = id.ToString(),
                    DocType = DocTypes.StandardDoc,
                    FileName = document.DocName,
                    IsMerge = document.IsMerge ?? false,
                    StorageID = document.StorageID ?? 0,
                    DocUid = System.Guid.NewGuid().ToString("N")
                };
            }).ToList();
        }

        /// <summary>
        /// The chosen users of the system as recipient rows: each a plain address (ContactTypeID 0)
        /// of the internal-user type (11) whose canonical address is the user ID, as the business
        /// process reads it when it creates the user's transaction.
        /// </summary>
        public static List<OBRecipientVM> CreateOBRecipient(List<FENNOLIN.Entity.Dir.InternalUser> users)
        {
            return users.Select(u => new OBRecipientVM
            {
                UserIDVM = u.UserID.ToString(),
                ContactTypeID = (int)FENNOLIN.SL.User.New.ContactTypes.Internal,
                AddressType = (int)FENNOLIN.Entity.Types.AddressType.InternalUser,
                Name = u.DisplayName,
                CanonicalAddr = u.UserID.ToString(),
                DisplayAddr = u.DisplayName
            }).ToList();
        }

        /// <summary>
        /// The canonical address of the contact's address of the given type, as GetContactAddrList
        /// forms it for the save; it is also set on the model.
        /// </summary>
        public static string GetCanonicalAddr(int addressTypeID, AddrGenericQuery model)
        {
            bool isUrl = false;
            short addrTypeID = (short)addressTypeID;
            model.CanonicalAddress = GetContactAddrList(ref isUrl, ref addrTypeID, model)[0].CanonicalAddress;
            return model.CanonicalAddress;
        }

        /// <summary>
        /// A stored message's recipients as grid rows, their numeric IDs also in text form.
        /// </summary>
        public static List<OBRecipientVM> RebindOBRecipientLong(List<OBRecipient> recipients)
        {
            return recipients.Select(r =>
            {
                var vm = JsonConvert.DeserializeObject<OBRecipientVM>(JsonConvert.SerializeObject(r));
                vm.UserIDVM = vm.UserID.ToString();
                vm.ContactIDVM = vm.ContactID.ToString();
                vm.TransactIDVM = vm.TransactID.ToString();
                vm.AddressIDVM = vm.AddressID.ToString();
                return vm;
            }).ToList();
        }

        /// <summary>
        /// A stored message's documents as grid rows, each with its ID in text form and a new
        /// upload ID (DocUid) for the files copied to the temp folder.
        /// </summary>
        public static List<OBDocumentVM> RebindOBDocumentLong(List<OBDocument> documents)
        {
            return documents.Select(d =>
            {
                var vm = JsonConvert.DeserializeObject<OBDocumentVM>(JsonConvert.SerializeObject(d));
                vm.DocumentIDVM = vm.DocumentID.ToString();
                vm.DocUid = System.Guid.NewGuid().ToString("N");
                return vm;
            }).ToList();
        }

        /// <summary>
        /// The canonical address with the value after "key=" (up to ';', '&amp;' or a space)
        /// encrypted, so the grid never holds the plain password; an empty value stays empty.
        /// </summary>
        public static string EncryptCanonicalAddressPassword(string canonicalAddress, string key)
        {
            return ReplacePassword(canonicalAddress, key, FENNOLIN.Secure.InfoSecure.GARTEVIOEncrypt);
        }

        public static string DecryptCanonicalAddressPassword(string canonicalAddress, string key)
        {
            return ReplacePassword(canonicalAddress, key, FENNOLIN.Secure.InfoSecure.GARTEVIODecrypt);
        }

        private static string ReplacePassword(string canonicalAddress, string key, System.Func<string, string> convert)
        {
            return System.Text.RegularExpressions.Regex.Replace(canonicalAddress ?? string.Empty,
                System.Text.RegularExpressions.Regex.Escape(key) + @"=([^;&\s]*)",
                m => m.Groups[1].Length == 0 ? m.Value : key + "=" + convert(m.Groups[1].Value),
                System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        }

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
            return UserTag("input", name, cssClass, attributes, null, value);
        }

        public static MvcHtmlString GartevioTextArea(string name, string value, Dictionary<string, string> attributes, string cssClass)
        {
            return UserTag("textarea", name, cssClass, attributes, HttpUtility.HtmlEncode(value) ?? string.Empty);
        }

        /// <summary>
        /// A select of the options (value to text), the one whose value is selectedValue selected.
        /// </summary>
        public static MvcHtmlString GartevioDropdown(string name, string selectedValue, Dictionary<string, string> options, Dictionary<string, string> attributes)
        {
            string items = string.Concat((options ?? new Dictionary<string, string>()).Select(o => UserOption(o.Key, o.Value, o.Key == selectedValue)));
            return UserTag("select", name, "form-control", attributes, items);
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

        private static MvcHtmlString UserTag(string tag, string name, string cssClass, Dictionary<string, string> attributes, string inner, string value = null)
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
