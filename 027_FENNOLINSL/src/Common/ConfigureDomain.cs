/*
 * Builds the navigation trees for domains and address books and records the user's chosen domain,
 * through MediatR request and handler pairs. QueryHandler reads the user's default domain id,
 * loads flat domain rows and nests them under that domain. CommandHandler stores a picked domain's
 * id and name as claims on the authenticated user. AddrBookQueryHandler loads the user's or a
 * delegator's address-book rows and merges them into top-level entries read from a
 * culture-specific XML file. It then builds the nested tree, and for the category "2" root it
 * loads domain address books. Handle sets _userId before GetStaticTVDList and GetUserCulture read
 * it, so those helpers depend on running inside a Handle call.
 */
using FENNOLIN.BL.Data;
using FENNOLIN.BL.Object;
using FENNOLIN.BP;
using FENNOLIN.Entity.Uti;
using FENNOLIN.Network.IO;
using FENNOLIN.SL.Extension;
using MediatR;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;

namespace FENNOLIN.SL.Common
{
    public sealed class ConfigureDomain
    {
        /// <summary>
        /// Serves both as a node of the domain tree returned by QueryHandler and as the command
        /// sent to CommandHandler, which only reads id and text.
        /// </summary>
        public class Model : IRequest
        {
            public long id { get; set; }

            public string text { get; set; }

            public IEnumerable<Model> children { get; set; }
        }

        /// <summary>
        /// hasChildrenField lets a client show a node as expandable; for category "5" it is forced
        /// true and children holds one fixed child.
        /// </summary>
        public class AddrBookModel : IRequest
        {
            public string id { get; set; }

            public string text { get; set; }

            public string category { get; set; }

            public string icon { get; set; }

            public bool hasChildrenField { get; set; }

            public bool disabledField { get; set; }

            public IEnumerable<AddrBookModel> children { get; set; }
        }

        public class Query : IRequest<IEnumerable<Model>>
        {
        }

        public class AddrBookQuery : IRequest<IEnumerable<AddrBookModel>>
        {
            /// <summary>
            /// When true, rows with category "3" or "5" are dropped at every level the tree is
            /// built.
            /// </summary>
            public bool RemoveExternalAB { get; set; }

            /// <summary>
            /// When non-empty, this id replaces the caller's own user id for loading rows, so it
            /// must parse as a long.
            /// </summary>
            public string DelegatorID { get; set; }
        }

        public sealed class QueryHandler : IRequestHandler<Query, IEnumerable<Model>>
        {
            private readonly Context.IAuthUserContext _authUserContext;

            public QueryHandler(Context.IAuthUserContext authUserContext)
            {
                _authUserContext = authUserContext;
            }

            public async Task<IEnumerable<Model>> Handle(Query request, CancellationToken cancellationToken)
            {
                IEnumerable<Model> results = Enumerable.Empty<Model>();
                long domainId;
                // A missing or non-numeric claim leaves domainId at 0, so the tree is rooted at
                // any row with ID 0, or is empty if none exists.
                long.TryParse(_authUserContext["DefaultDomainId"], out domainId);
                var data = ProviderBP.CreateXmlRetrieval(domainId).GetTreeViewDataList(XmlTypes.Domain);
                // Only rows whose ID equals the default domain become roots; everything else is
                // reached through ParentID links, so the result is that domain's subtree.
                return ConstructTreeView(data.Where(x => x.ID == domainId), data);
            }

            /// <summary>
            /// Lazy iterator: rows are built and children recursed only when the caller enumerates,
            /// and data is re-scanned once per node with HasChild set.
            /// </summary>
            IEnumerable<Model> ConstructTreeView(IEnumerable<TreeViewData> parents, List<TreeViewData> data)
            {
                foreach (var item in parents)
                {
                    var row = new Model { text = item.Name, id = item.ID };
                    if (item.HasChild)
                    {
                        // Excluding x.ID == item.ID stops a row that lists itself as parent from
                        // recursing forever; rows under a parent with HasChild false are never
                        // reached.
                        row.children = ConstructTreeView(data.Where(x => x.ParentID == item.ID && x.ID != item.ID), data);
                    }
                    yield return row;
                }
            }
        }

        public sealed class CommandHandler : IRequestHandler<Model>
        {
            private readonly Context.IAuthUserContext _authUserContext;

            public CommandHandler(Context.IAuthUserContext authUserContext)
            {
                _authUserContext = authUserContext;
            }

            public async Task Handle(Model model, CancellationToken cancellationToken)
            {
                // A null or empty name leaves the claims untouched with no error.
                if (string.IsNullOrEmpty(model.text))
                    return;

                // DomainConfigID is later compared by ConfigureDomainCRUD.DeleteCommandHandler to
                // block deleting the domain currently configured.
                _authUserContext.AddClaims(new Claim[] {
                    new Claim("DomainConfigID", model.id.ToString()), new Claim("DomainConfigName", model.text)
                });
            }
        }

        public sealed class AddrBookQueryHandler : IRequestHandler<AddrBookQuery, IEnumerable<AddrBookModel>>
        {
            private readonly Context.IAuthUserContext _authUserContext;
            private readonly BP.IF.Retr.IXmlRetrieval _xmlRetrieval;
            private readonly BP.IF.Retr.IObjRetrieval _objRetrieval;
            private readonly BL.IF.Data.IUsrRetrieval _usrRetrieval;
            /// <summary>
            /// Per-call state written in Handle and read by the helpers below; it must hold a
            /// numeric user id before they run.
            /// </summary>
            private string _userId;

            public AddrBookQueryHandler(Context.IAuthUserContext authUserContext, BP.IF.Retr.IXmlRetrieval xmlRetrieval, BP.IF.Retr.IObjRetrieval objRetrieval, BL.IF.Data.IUsrRetrieval usrRetrieval)
            {
                _authUserContext = authUserContext;
                _xmlRetrieval = xmlRetrieval;
                _objRetrieval = objRetrieval;
                _usrRetrieval = usrRetrieval;
            }

            public async Task<IEnumerable<AddrBookModel>> Handle(AddrBookQuery request, CancellationToken cancellationToken)
            {
                IEnumerable<AddrBookModel> results = Enumerable.Empty<AddrBookModel>();

                // The FxUserID claim must parse as a long, since GetStaticTVDList and
                // GetUserCulture call long.Parse on it.
                _userId = _authUserContext["FxUserID"];
                string delegatorId = !string.IsNullOrEmpty(request.DelegatorID) ? request.DelegatorID : _userId;

                // The retrieval object is set to the target user before both the row query here
                // and GetDomainAddrBook later in ConstructTreeView.
                _xmlRetrieval.ID = long.Parse(delegatorId);
                try
                {
                    var data = _xmlRetrieval.GetTreeViewDataList(XmlTypes.AddressBook);
                    // The user's rows come back inserted right after the static entry that has
                    // children, not as separate roots.
                    data = GetStaticTVDList(XmlTypes.AddressBook, data, false);
                    // Every static entry gets ParentID -1, so they are the roots; the
                    // "myaddressbooks" entry gets id 9999, so its children are rows whose ParentID
                    // is 9999.
                    results = ConstructTreeView(data.Where(x => x.ParentID == -1), data, "<i class='fa fa-address-book'></i>", request.RemoveExternalAB);
                }
                catch (System.Exception ex)
                {
                    throw;
                }

                return results;
            }

            /// <summary>
            /// Reads the culture-specific folder XML, turns each matching element into a root
            /// TreeViewData, and splices dataList after any entry marked as having children,
            /// changing those dataList rows in place.
            /// </summary>
            private List<TreeViewData> GetStaticTVDList(XmlTypes xmlTypes, List<TreeViewData> dataList, bool isDelegated)
            {
                List<TreeViewData> data = new List<TreeViewData>();

                CultureInfo culture = GetUserCulture(long.Parse(_userId));
                // For culture "fr-FR" the file is "Folders_fr-FR.xml"; for "en-US" it is plain
                // "Folders.xml", the same as defaultFile.
                string file = string.Format("Folders{0}.xml", (culture.Name.Trim().Equals("en-US") ? string.Empty : string.Format("_{0}", culture.Name.Trim())));
                string defaultFile = string.Format("Folders{0}.xml", string.Empty);

                string mapPathxml = new AppServer().MapPath(string.Format(@"Common\Xml\{0}", file), true);
                string defaultMapPathxml = new AppServer().MapPath(string.Format(@"Common\Xml\{0}", defaultFile), true);
                var xmlFile = new FileInfo(mapPathxml);

                // Falls back to the default file when the localized one is missing; if neither
                // exists the method returns an empty list.
                mapPathxml = xmlFile.Exists ? mapPathxml : defaultMapPathxml;
                xmlFile = xmlFile.Exists ? xmlFile : new FileInfo(mapPathxml);

                if (xmlFile.Exists)
                {
                    using (FileStream fs = new FileStream(mapPathxml, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        XmlTextReader reader = new XmlTextReader(fs);
                        // A null resolver means external entities or DTDs referenced by the file
                        // are not fetched while reading.
                        reader.XmlResolver = null;
                        int index = 0;

                        while (reader.Read())
                        {
                            #region Assign Treeview Data
                            // For each node element in XML file
                            if (reader.NodeType == XmlNodeType.Element && reader.HasAttributes)
                            {
                                // Only the element name matching the requested type is kept; index
                                // is counted only for elements that pass these checks.
                                if (xmlTypes == XmlTypes.Message && !reader.Name.ToLowerInvariant().Trim().Equals("messagefolder"))
                                {
                                    continue;
                                }

                                if (xmlTypes == XmlTypes.AddressBook && !reader.Name.ToLowerInvariant().Trim().Equals("addressbook"))
                                {
                                    continue;
                                }

                                if (xmlTypes == XmlTypes.Document && !reader.Name.ToLowerInvariant().Trim().Equals("documentfolder"))
                                {
                                    continue;
                                }

                                // Each kept element needs Text and Value attributes, because
                                // GetAttribute returns null for a missing one and Trim would then
                                // throw.
                                string strText = reader.GetAttribute("Text").Trim();
                                string strValue = reader.GetAttribute("Value").Trim();
                                bool isVisible = true;
                                bool hasChild = false;
                                long id = 0;
                                string category = string.Empty;
                                NameValueCollection attributes = new NameValueCollection();

                                if (xmlTypes == XmlTypes.AddressBook)
                                {
                                    // Any Value containing "addressbook", for example
                                    // "myaddressbooks", "domainaddressbooks" or
                                    // "exchangeaddressbook", gets id 9999; other values get 0.
                                    id = strValue.Trim().ToLowerInvariant().Contains("addressbook") ? 9999 : 0;
                                    if (strValue.Trim().ToLowerInvariant().Equals("myaddressbooks"))
                                    {
                                        hasChild = true;
                                        category = "0";
                                    }
                                    else
                                    {
                                        // The exchangeaddressbook entry is hidden unless the user
                                        // holds the USER.EXCHANGE.INTEGRATION.ENABLE permission.
                                        if (strValue.Trim().ToLowerInvariant().Equals("exchangeaddressbook") &&
                                            !_objRetrieval.GetUserPermission(long.Parse(_userId), "USER.EXCHANGE.INTEGRATION.ENABLE"))
                                        {
                                            isVisible = false;
                                        }
                                        else
                                        {
                                            // Mapping: exchangeaddressbook becomes "5",
                                            // domainaddressbooks becomes "2", any other value
                                            // becomes "1".
                                            category = strValue.Trim().ToLowerInvariant().Equals("exchangeaddressbook") ? "5" : strValue.Trim().ToLowerInvariant().Equals("domainaddressbooks") ? "2" : "1";
                                        }
                                    }
                                }

                                if (isVisible)
                                {
                                    // Selected is only true for the first kept element when
                                    // building message folders; address-book entries are never
                                    // selected here.
                                    data.Add(GetTreeViewData(id, strText, category, hasChild, -1, index == 0 && xmlTypes == XmlTypes.Message ? true : false, attributes));
                                    // The loaded rows follow their parent entry; for address books
                                    // and documents the first is marked selected and all are
                                    // recategorized "0", matching the "myaddressbooks" entry.
                                    if (hasChild && dataList.Count > 0)
                                    {
                                        if (xmlTypes == XmlTypes.AddressBook || xmlTypes == XmlTypes.Document)
                                        {
                                            dataList[0].Selected = true;
                                            foreach (var option in dataList)
                                            {
                                                option.Category = "0";
                                            }
                                        }
                                        data.AddRange(dataList);
                                    }
                                }
                                index++;
                            }
                            #endregion
                        }
                    }
                }
                return data;
            }

            private TreeViewData GetTreeViewData(long id, string name, string category, bool hasChild, long parentID, bool selected, NameValueCollection attributes)
            {
                return new TreeViewData
                {
                    ID = id,
                    Name = name,
                    Category = category,
                    HasChild = hasChild,
                    ParentID = parentID,
                    Selected = selected,
                    Attributes = attributes
                };
            }

            /// <summary>
            /// Starts from en-US, switches to the configured CULTURE.LANGUAGE when it names a
            /// specific culture, then replaces the short-date and long-time patterns with user
            /// formats where set.
            /// </summary>
            public CultureInfo GetUserCulture(long userID)
            {
                var culture = new CultureInfo("en-US");
                var userConfigurations = _usrRetrieval.GetGeneralSetting(userID);

                // With no stored settings the plain en-US culture is returned unchanged.
                if (userConfigurations.Count > 0)
                {
                    // Culture Language
                    var cultureLanguage = userConfigurations.Find(c => c.ConfigID.Equals("CULTURE.LANGUAGE"))?.ConfigValue;
                    // Culture Time Format
                    var cultureTimeFormat = userConfigurations.Find(c => c.ConfigID.Equals("CULTURE.TIME.FORMAT"))?.ConfigValue;
                    // Culture Date Format
                    var cultureDateFormat = userConfigurations.Find(c => c.ConfigID.Equals("CULTURE.DATE.FORMAT"))?.ConfigValue;


                    // Set Culture based on user configuration, if failed set to English
                    if (!string.IsNullOrWhiteSpace(cultureLanguage) && new CultureInfo(cultureLanguage).CultureTypes != CultureTypes.NeutralCultures)
                    {
                        // A neutral name such as "fr" is skipped and en-US kept; a specific one
                        // such as "fr-FR" is used.
                        culture = new CultureInfo(cultureLanguage);
                    }

                    // Set default date time patterns
                    DateTimeFormatInfo format = new DateTimeFormatInfo();
                    try
                    {
                        var datePatterns = culture.DateTimeFormat.GetAllDateTimePatterns('d');
                        var timePatterns = culture.DateTimeFormat.GetAllDateTimePatterns('T');

                        // User Custom Date and Time Format
                        if (!string.IsNullOrWhiteSpace(cultureDateFormat)) datePatterns = new string[] { cultureDateFormat };
                        // A custom format becomes the only pattern of its kind; without one the
                        // culture's own list is copied over.
                        if (!string.IsNullOrWhiteSpace(cultureTimeFormat)) timePatterns = new string[] { cultureTimeFormat };

                        // Set All Date and Time Patterns
                        format.SetAllDateTimePatterns(datePatterns, 'd');
                        format.SetAllDateTimePatterns(timePatterns, 'T');

                        if (format != null)
                        {
                            culture.DateTimeFormat = format;
                        }
                    }
                    catch (System.Exception)
                    {
                        throw;
                    }
                }

                return culture;
            }

            /// <summary>
            /// Lazy, recursive builder: filters roots, turns each into an AddrBookModel, and picks
            /// children by category and HasChild in a fixed order where later steps overwrite
            /// earlier ones.
            /// </summary>
            IEnumerable<AddrBookModel> ConstructTreeView(IEnumerable<TreeViewData> parents, List<TreeViewData> data, string icon, bool removeExternalAB)
            {
                //remove external AB before constructing tree view
                if (removeExternalAB)
                {
                    parents = parents.Where(a => !a.Category.Equals("3") && !a.Category.Equals("5")).AsEnumerable();
                }

                if (parents != null && parents.Any())
                {
                    foreach (var item in parents)
                    {
                        var row = new AddrBookModel { text = item.Name, id = item.ID.ToString(), category = item.Category, icon = icon };
                        row.hasChildrenField = item.HasChild;
                        // Category "5" rows always show as expandable and get one fixed child
                        // named "Test" with id "dummynode".
                        if (item.Category.Equals("5"))
                        {
                            row.hasChildrenField = true;
                            List<AddrBookModel> addressBookChildren = new List<AddrBookModel>();
                            AddrBookModel childAddrBook = new AddrBookModel()
                            {
                                text = "Test",
                                id = "dummynode"
                            };
                            addressBookChildren.Add(childAddrBook);

                            row.children = addressBookChildren.AsEnumerable();
                        }
                        // Disables every entry with id 9999, which covers all static entries whose
                        // Value contained "addressbook".
                        row.disabledField = row.id.Equals("9999");
                        if (item.HasChild)
                        {
                            // Recursion uses the address-card icon for deeper levels and replaces
                            // any children set for category "5".
                            row.children = ConstructTreeView(data.Where(x => x.ParentID == item.ID && x.ID != item.ID), data, "<i class='fa fa-address-card-o'></i>", removeExternalAB);
                        }

                        // Runs last, so a root with category "2" always ends up with the domain
                        // address books as its only children.
                        if (item.ParentID == -1 && item.Category == "2")
                        {
                            //load domain addressbook node.
                            List<TvNode> domainAddressBook = new List<TvNode>();
                            List<TreeViewData> addressBookTreeViewData = new List<TreeViewData>();

                            // Uses the same retrieval object whose ID was set in Handle, so it
                            // reads for the delegator when one was given.
                            domainAddressBook = _xmlRetrieval.GetDomainAddrBook();
                            addressBookTreeViewData = this.ConvertToTreeViewData(domainAddressBook);
                            row.children = ConstructChildTreeView(addressBookTreeViewData, removeExternalAB);

                        }

                        yield return row;
                    }
                }
            }

            /// <summary>
            /// Builds a single flat level with no recursion; it returns an empty sequence, not
            /// null, when nothing is left after filtering.
            /// </summary>
            IEnumerable<AddrBookModel> ConstructChildTreeView(List<TreeViewData> data, bool removeExternalAB)
            {
                IEnumerable<AddrBookModel> childResults = Enumerable.Empty<AddrBookModel>();
                List<AddrBookModel> resultList = new List<AddrBookModel>();

                if (removeExternalAB)
                {
                    data = data.Where(a => !a.Category.Equals("3") && !a.Category.Equals("5")).ToList();
                }

                if (data != null && data.Any())
                {
                    foreach (var item in data)
                    {
                        AddrBookModel children = new AddrBookModel();
                        children.text = item.Name;
                        children.id = item.ID.ToString();
                        children.category = item.Category;
                        children.icon = "<i class='fa fa-address-card-o'></i>";
                        resultList.Add(children);
                    }
                }

                childResults = resultList.AsEnumerable();
                return childResults;

            }

            /// <summary>
            /// Each node's Value must parse as a long; ParentID stays 0 and HasChild false, which
            /// is fine because ConstructChildTreeView ignores both.
            /// </summary>
            List<TreeViewData> ConvertToTreeViewData(List<TvNode> data)
            {
                List<TreeViewData> childList = new List<TreeViewData>();

                foreach (var item in data)
                {
                    TreeViewData row = new TreeViewData
                    {
                        Name = item.Name,
                        ID = long.Parse(item.Value),
                        Category = item.Category
                    };
                    childList.Add(row);
                }

                return childList;
            }

        }
    }
}
