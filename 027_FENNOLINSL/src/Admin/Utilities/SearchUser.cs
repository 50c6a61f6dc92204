/*
 * Handles the admin user search through two MediatR requests. FormQuery is answered by
 * FormHandler, which reads a domain's permission and setting configs and parses localized button
 * XML into per-section action button lists for the search form. Query is answered by QueryHandler,
 * which turns basic or advanced criteria into one IGridRetrieval.SearchUserDt call. It then counts
 * the rows, optionally slices them, maps each row's x-prefixed columns into Record objects and
 * orders the result in memory. The request's Skip and Take are copied into the returned Model
 * along with the total count.
 */
using FENNOLIN.BL.UT.Val;
using FENNOLIN.BP;
using FENNOLIN.BP.IF;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Extension;
using MediatR;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.Admin.Utilities
{
    public class SearchUser
    {
        /// <summary>
        /// Result of FormQuery: action buttons grouped by section, plus two domain configuration
        /// values for the form.
        /// </summary>
        public class ViewModel : IRequest
        {
            public Dictionary<string, List<ActionButtonModel>> SectionMap { get; set; }
            public Entity.ViewModels.ConfigType<string, bool> AllowMsgDelegate { get; set; }
            /// <summary>
            /// FormHandler also falls back to PDF when the domain has no file format setting.
            /// </summary>
            public ConversionUtils.FormatFile DomainPreferFileFormat { get; set; } = ConversionUtils.FormatFile.PDF;
        }

        public class Model : Pagination
        {
            public Model()
            {
                // Records starts empty, so a new Model has no null Records before the handler
                // assigns them.
                Records = Enumerable.Empty<Record>();
            }

            public IEnumerable<Record> Records { get; set; }
        }

        /// <summary>
        /// One user row shaped for the grid; every field is read from an x-prefixed column of the
        /// SearchUserDt result.
        /// </summary>
        public class Record
        {
            public string Id { get; set; }
            public string Username { get; set; }
            public string RoleName { get; set; }
            public bool IsExternalAuth { get; set; }
            public bool IsUserActive { get; set; }
            public bool IsSync { get; set; }
            public string DomainName { get; set; }
            public string PreferredAddress { get; set; }
            public string DisplayName { get; set; }
            public string FirstName { get; set; }
            public string MiddleName { get; set; }
            public string LastName { get; set; }
            public string CompanyName { get; set; }
        }

        public class FormQuery : IRequest<ViewModel>
        {
            public string DomainId { get; set; }
        }

        /// <summary>
        /// When IsBasicSearch is true, only Username, DisplayName and PreferAddress are read from
        /// here besides the paging and sort fields, and the domain comes from the signed-in user's
        /// context.
        /// </summary>
        public class Query : Pagination, IRequest<Model>
        {
            public bool IsBasicSearch { get; set; }
            public string Username { get; set; }
            public string DisplayName { get; set; }
            public string FirstName { get; set; }
            public string LastName { get; set; }
            public string CompName { get; set; } = string.Empty;
            public string PreferAddress { get; set; }
            public string DomainID { get; set; }
            public bool SubDomain { get; set; }
            /// <summary>
            /// In advanced search, Active, Synchronized and AuthExternal must hold YesNoOption
            /// member names, because Enum.Parse throws on null or unknown text.
            /// </summary>
            public string Active { get; set; }
            public string Synchronized { get; set; }
            public string AuthExternal { get; set; }
        }

        public sealed class FormHandler : IRequestHandler<FormQuery, ViewModel>
        {
            readonly IObjRetrieval _objRetr;
            readonly IXmlRetrieval _xmlRetrieval;
            readonly IAuthUserContext _authUserContext;

            public FormHandler(IXmlRetrieval xmlRetrieval, IAuthUserContext authUserContext, IObjRetrieval objRetr)
            {
                _xmlRetrieval = xmlRetrieval;
                _authUserContext = authUserContext;
                _objRetr = objRetr;
            }

            /// <summary>
            /// A missing or unparsable DomainId leaves domainId at 0, because TryParse writes 0 on
            /// failure; both config lists are then requested for domain 0.
            /// </summary>
            public async Task<ViewModel> Handle(FormQuery request, CancellationToken cancellationToken)
            {
                long domainId = 0;
                long.TryParse(request.DomainId, out domainId);
                var domainConfigs = _objRetr.GetDomainConfigList(DomainConfigType.DomainPermission, domainId);
                var userConfigs = _objRetr.GetDomainConfigList(DomainConfigType.DomainSetting, domainId);

                // Config IDs are upper-cased before comparison, so an id stored in any letter case
                // matches; Find returns null when nothing matches.
                var domainAllowMsgDelegate = domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("DOMAIN.DELEGATION.ALLOW"));
                var domainPreferFileFormat = userConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("USER.PREFER.FILE.FORMAT"));

                // BuildConfigType is called even when no delegation config was found; a missing
                // file format setting gives PDF.
                return (new ViewModel
                {
                    SectionMap = GenerateActionButtonModel(Localize.ActionUserXml()),
                    AllowMsgDelegate = domainAllowMsgDelegate.BuildConfigType(),
                    DomainPreferFileFormat = domainPreferFileFormat == null ? ConversionUtils.FormatFile.PDF : ConversionUtils.EnumFileFormat(domainPreferFileFormat.ConfigValue)
                });
            }

            /// <summary>
            /// Parses the button XML, gives each button a CSS class from its name, and groups the
            /// buttons by Section. Within a section they are ordered by Separator and then by Order
            /// as an integer. Example: a button named delete gets the class "btn-action
            /// btn-delete".
            /// </summary>
            private Dictionary<string, List<ActionButtonModel>> GenerateActionButtonModel(string xmlText)
            {
                var allButton = GenerateButtonCollection(xmlText);
                // Keying buttons by Name makes ToDictionary throw ArgumentException when two
                // buttons share a name.
                var sectionAlone = allButton.ToDictionary(a => a.Name, a => a);

                var sectionWithPriority = new List<ActionButtonModel>();
                foreach(var buttonModel in allButton)
                {
                    buttonModel.Class = "btn-action btn-" + buttonModel.Name;
                    sectionWithPriority.Add(buttonModel);
                }

                // Each Section becomes one dictionary entry; Separator ordering comes first, and
                // Order only settles ties within the same Separator.
                return sectionWithPriority
                        .GroupBy(a => a.Section)
                        .ToDictionary(a => a.Key, a => a.OrderBy(b => b.Separator).ThenBy(b => b.Order.ConvertToInt()).ToList());
            }

            /// <summary>
            /// Deserializes the whole XML text as one ButtonCollection. XmlSerializer throws
            /// InvalidOperationException on XML it cannot read, and a collection whose Buttons is
            /// null makes ToList throw.
            /// </summary>
            private static List<ActionButtonModel> GenerateButtonCollection(string xmlText)
            {
                ButtonCollection listOfButtonCollection = null;
                using (var sr = new System.IO.StringReader(xmlText))
                {
                    var serializer = new System.Xml.Serialization.XmlSerializer(typeof(ButtonCollection));

                    listOfButtonCollection = (ButtonCollection)serializer.Deserialize(sr);
                }

                return listOfButtonCollection.Buttons.ToList();
            }
        }

        public sealed class QueryHandler : IRequestHandler<Query, Model>
        {
            readonly IGridRetrieval _gridRetrieval;
            private readonly IAuthUserContext _authUserContext;

            public QueryHandler(IGridRetrieval gridRetrieval, IAuthUserContext authUserContext)
            {
                _gridRetrieval = gridRetrieval;
                _authUserContext = authUserContext;
            }

            /// <summary>
            /// A missing Take asks SearchUserDt for int.MaxValue rows, and a missing Page asks for
            /// page 1.
            /// </summary>
            public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
            {
                var take = request.Take.HasValue ? request.Take.Value : int.MaxValue;
                var page = request.Page.HasValue ? request.Page.Value : 1;
                // An empty Direction is replaced with NONE on the request itself, and Sort later
                // sees that value. The upper-cased, trimmed text must name an OrderBy member or
                // Enum.Parse throws.
                request.Direction = string.IsNullOrEmpty(request.Direction) ? "NONE" : request.Direction;
                var direction = (OrderBy)Enum.Parse(typeof(OrderBy), request.Direction.ToUpper().Trim());

                var model = new Model { Skip = request.Skip, Take = request.Take };

                var username = request.Username.ConvertToString();
                var displayname = request.DisplayName.ConvertToString();
                // Basic search uses the domain from the user context, includes subdomains, leaves
                // first and last name empty, and sets all three yes/no filters to None.
                var domain = _authUserContext["DomainConfigID"];

                var isSubDomain = true;
                var firstname = string.Empty;
                var lastname = string.Empty;

                var preferaddr = request.PreferAddress.ConvertToString();
                // rolename is passed empty on both search paths.
                var rolename = string.Empty;

                var active = YesNoOption.None;
                var isSync = YesNoOption.None;
                var authExtern = YesNoOption.None;

                if (!request.IsBasicSearch)
                {
                    // Advanced search replaces the context domain and the subdomain flag with the
                    // request's values.
                    domain = request.DomainID;
                    isSubDomain = request.SubDomain;
                    firstname = request.FirstName.ConvertToString();
                    lastname = request.LastName.ConvertToString();

                    active = (YesNoOption)Enum.Parse(typeof(YesNoOption), request.Active);
                    isSync = (YesNoOption)Enum.Parse(typeof(YesNoOption), request.Synchronized);
                    authExtern = (YesNoOption)Enum.Parse(typeof(YesNoOption), request.AuthExternal);
                }

                // The domain text is converted to int here on both paths.
                var query = _gridRetrieval.SearchUserDt(page, take, request.SortBy, direction,
                                                            domain.ConvertToInt(), isSubDomain, 
                                                            username, displayname, firstname, lastname, preferaddr, rolename,
                                                            active, isSync, authExtern);
                // Total counts every returned row before any slicing, so the grid can page over
                // the full result.
                model.Total = query.Count();
                // Rows are sliced only when both Take and Skip are set; with Take alone, the full
                // result is kept. Example: Skip 20 and Take 10 keep rows 21 to 30.
                if (request.Take.HasValue)
                {
                    if (request.Skip.HasValue)
                    {
                        query = query.Skip(request.Skip.Value).Take(request.Take.Value);
                    }
                }

                // Each row is read through IDictionary<string, object> by its x-prefixed column
                // name. Select and the later ordering are lazy, so the mapping runs when Records
                // is enumerated.
                var result = query.Select(x =>
                {
                    IDictionary<string, object> u = x;

                    // PreferredAddress is passed through DataManipulate.HidePassword with "pwd"
                    // before it is stored in the Record.
                    return new Record
                    {
                        Id = u["xUserID"].ConvertToString(),
                        Username = u["xUserName"].ConvertToString(),
                        RoleName = u["xRoleName"].ConvertToString(),
                        IsExternalAuth = u["xIsExternalAuth"].ToBool(),
                        IsUserActive = u["xIsUserActive"].ToBool(),
                        IsSync = u["xIsSync"].ToBool(),
                        DomainName = u["xDomainName"].ConvertToString(),
                        PreferredAddress = DataManipulate.HidePassword(u["xPreferAddress"].ConvertToString(), "pwd"),
                        DisplayName = u["xDisplayName"].ConvertToString(),
                        FirstName = u["xFirstName"].ConvertToString(),
                        MiddleName = u["xMiddleName"].ConvertToString(),
                        LastName = u["xLastName"].ConvertToString(),
                        CompanyName = u["xCompanyName"].ConvertToString()
                    };
                });
                // Ordering runs in memory on the mapped records, after any slicing.
                result = Sort(result, request);
                model.Records = result;
                return model;
            }

            /// <summary>
            /// Maps a lower-case grid column key to its x-prefixed result column; unknown keys give
            /// an empty string.
            /// </summary>
            private string GetSortColumn(string value)
            {
                var tableAlias = "";
                switch (value)
                {
                    case "username": tableAlias = "xUserName"; break;
                    case "domainname": tableAlias = "xDomainName"; break;
                    case "isuseractive": tableAlias = "xIsUserActive"; break;
                    case "rolename": tableAlias = "xRoleName"; break;
                    case "isexternalauth": tableAlias = "xIsExternalAuth"; break;
                    case "issync": tableAlias = "xIsSync"; break;
                    case "displayname": tableAlias = "xDisplayName"; break;
                    case "firstname": tableAlias = "xFirstName"; break;
                    case "lastname": tableAlias = "xLastName"; break;
                    case "preferredaddress": tableAlias = "xPreferAddress"; break;
                    default: tableAlias = ""; break;
                }

                return tableAlias;
            }

            /// <summary>
            /// Reorders only when SortBy and Direction are both non-empty. ASC in any letter case,
            /// with surrounding spaces, sorts ascending; any other direction sorts descending,
            /// including the NONE that Handle puts in for an empty one. Example: SortBy "username"
            /// with an empty Direction becomes NONE and orders by Username descending.
            /// </summary>
            private IEnumerable<Record> Sort(IEnumerable<Record> queryable, Query request)
            {
                if (!string.IsNullOrEmpty(request.SortBy) && !string.IsNullOrEmpty(request.Direction))
                {
                    if (request.Direction.Trim().Equals("ASC", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // SortBy keys are matched case-sensitively; an unknown key leaves the
                        // order unchanged.
                        switch (request.SortBy)
                        {
                            case "username": queryable = queryable.OrderBy(x => x.Username); break;
                            case "domainname": queryable = queryable.OrderBy(x => x.DomainName); break;
                            case "isuseractive": queryable = queryable.OrderBy(x => x.IsUserActive); break;
                            case "rolename": queryable = queryable.OrderBy(x => x.RoleName); break;
                            case "isexternalauth": queryable = queryable.OrderBy(x => x.IsExternalAuth); break;
                            case "issync": queryable = queryable.OrderBy(x => x.IsSync); break;
                            case "displayname": queryable = queryable.OrderBy(x => x.DisplayName); break;
                            case "firstname": queryable = queryable.OrderBy(x => x.FirstName); break;
                            case "lastname": queryable = queryable.OrderBy(x => x.LastName); break;
                            case "preferredaddress": queryable = queryable.OrderBy(x => x.PreferredAddress); break;
                        }
                    }
                    else
                    {
                        switch (request.SortBy)
                        {
                            case "username": queryable = queryable.OrderByDescending(x => x.Username); break;
                            case "domainname": queryable = queryable.OrderByDescending(x => x.DomainName); break;
                            // Boolean columns order false before true, so descending puts true
                            // first.
                            case "isuseractive": queryable = queryable.OrderByDescending(x => x.IsUserActive); break;
                            case "rolename": queryable = queryable.OrderByDescending(x => x.RoleName); break;
                            case "isexternalauth": queryable = queryable.OrderByDescending(x => x.IsExternalAuth); break;
                            case "issync": queryable = queryable.OrderByDescending(x => x.IsSync); break;
                            case "displayname": queryable = queryable.OrderByDescending(x => x.DisplayName); break;
                            case "firstname": queryable = queryable.OrderByDescending(x => x.FirstName); break;
                            case "lastname": queryable = queryable.OrderByDescending(x => x.LastName); break;
                            case "preferredaddress": queryable = queryable.OrderByDescending(x => x.PreferredAddress); break;
                        }
                    }
                }
                return queryable;
            }

        }
    }
}
