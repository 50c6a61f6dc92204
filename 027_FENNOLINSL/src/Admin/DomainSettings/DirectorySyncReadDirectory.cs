/*
 * Previews a directory sync for a MediatR query. The request becomes an external profile built
 * with the caller's configured time zone, and the admin manager reads the directory users. The
 * response is then filled in a fixed order: search paths and filter, the active sync-map labels,
 * and finally a DataTable of fixed columns plus requested extra properties, sent as JSON with a
 * matching header list. One recognised manager error code gives an empty result that carries the
 * error message, so the request does not fail.
 */
namespace FENNOLIN.SL.Admin.DomainSettings
{
	using System;
	using System.Collections.Generic;
	using System.Threading;
	using System.Threading.Tasks;
	using System.Text;
	using System.Data;
	using System.Linq;

	using MediatR;
	using Newtonsoft.Json;

	using FENNOLIN.SL.Common;
	using FENNOLIN.SL.Extension;
	using FENNOLIN.SL.Context;
	using FENNOLIN.Entity.AD;
	using FENNOLIN.BP.IF.Dir;
	using FENNOLIN.BP.Identity;
	using FENNOLIN.BP.IF.Retr;
	using FENNOLIN.Entity.Cfg;
	using FENNOLIN.Entity.Dir;
	using FENNOLIN;

	using GlobalResource = WelsaRix.Web.Localization.Global;
	using AdminResource = WelsaRix.Web.Localization.Admin.DomainSettings;

	public class DirectorySyncReadDirectory
	{
		/// <summary>
		/// Result returned to the caller: ADUserList holds the grid rows as a JSON string,
		/// ADUserColumn the matching headers, and the Txt fields the search summary and sync-map
		/// values.
		/// </summary>
		public class ResponseModel : IRequest
		{
			public string ADUserList { get; set; }
			public IEnumerable<ColumnModel> ADUserColumn { get; set; }
			public string[] PropToRead { get; set; }
			public int Total { get; set; } 
			public string ErrorMessage { get; set; }
			public string TxtDesc { get; set; }
			public string TxtFirstNm { get; set; }
			public string TxtMidNm { get; set; }
			public string TxtLastNm { get; set; }
			public string TxtCompNm { get; set; }
			public string TxtUsrNm { get; set; }
			public string TxtFxNum { get; set; }
			public string TxtEml { get; set; }
			public string TxtRouteDigit { get; set; }
			public string TxtTelNum { get; set; }
			public string TxtSyncID { get; set; }
			public string TxtGroup { get; set; }
			public string TxtDistNm { get; set; }
			public string TxtDispNm { get; set; }
			public string TxtCP { get; set; }
			public string TxtSrchPath { get; set; }
			public string TxtSrchFilter { get; set; }
			public string TxtTotalUsr { get; set; }


		}

		/// <summary>
		/// Carries the sync settings inherited from DirectorySync.Model, including PropertyToRead,
		/// MaxUsers and Filter, which are used below.
		/// </summary>
		public class Model : DirectorySync.Model, IRequest<ResponseModel>
		{
		}

		public sealed class QueryHandler : IRequestHandler<Model, ResponseModel>
		{
			/// <summary>
			/// Address type IDs matched against ContactAddress.AddressTypeID to fill the email, fax
			/// and telephone columns.
			/// </summary>
			private const int AddressTypeEmail = 1;
			private const int AddressTypeFax = 2;
			private const int AddressTypeTel = 10;

			private readonly IAdminManager _adminManager;
			private readonly IIdentityCollaborator _collaborator;
			private readonly IObjRetrieval _objRetrieval;
			private readonly IAuthUserContext _authUserContext;

			public QueryHandler(IAdminManager adminManager, IIdentityCollaborator collaborator,
				IObjRetrieval objRetrieval, IAuthUserContext authUserContext)
			{
				_adminManager = adminManager;
				_collaborator = collaborator;
				_objRetrieval = objRetrieval;
				_authUserContext = authUserContext;
			}

			public async Task<ResponseModel> Handle(Model model, CancellationToken cancellationToken)
			{
				ResponseModel result = new ResponseModel();
				ReadResult ADSearchResult = new ReadResult();
				// The caller's user ID selects the CULTURE.TIME.ZONE config value; if the system
				// does not know that ID, FindSystemTimeZoneById throws before any directory read.
				long fxUserID = Convert.ToInt64(_authUserContext["FxUserID"]);
				TimeZoneInfo tzf = TimeZoneInfo.FindSystemTimeZoneById(_objRetrieval.GetConfigValue(fxUserID,
					"CULTURE.TIME.ZONE"));
				ExtProfile extProfile = DirectorySync.MapExtProfileData(model, true, tzf);
				string propertyToRead = ConversionUtils.NullToString(model.PropertyToRead);

				try
				{
					// A blank MaxUsers is passed as 0. Any other text must parse as an integer, or
					// Convert.ToInt32 throws an exception that the filter below does not catch.
					ADSearchResult = _adminManager.ReadDirectorySync(extProfile, propertyToRead,
						string.IsNullOrWhiteSpace(model.MaxUsers) ? 0 : Convert.ToInt32(model.MaxUsers));
				}
				catch (GARTEVIOException ex) when (ex.ErrorCode == 4003002)
				{
					// Only this error code is handled here. Empty lists replace the results, so
					// the steps after the catch report no users and a Total of 0.
					result.ErrorMessage = ex.Description;
					ADSearchResult.ADUserList = new List<ADUser>();
					ADSearchResult.SyncMapList = new List<SyncMap>();
					List<string> listSearchPath = new List<string>();

					// The first exception argument, when it is a string array, supplies the search
					// paths. Otherwise the path list stays empty.
					if (ex.Args is { Length: >= 1 })
					{
						if (ex.Args[0] is string[] arg0)
						{
							listSearchPath.AddRange(arg0);
						}
					}

					ADSearchResult.SearchPathList = listSearchPath;

					// The second argument, if it is a string, becomes the reported filter.
					// Otherwise the request's own filter is shown.
					if (ex.Args is { Length: >= 2 } && ex.Args[1] is string arg1)
					{
						ADSearchResult.SearchFilter = arg1;
					}
					else
					{
						ADSearchResult.SearchFilter = ConversionUtils.NullToString(model.Filter);
					}
				}

				StringBuilder paths = new StringBuilder();

				// Each path goes on its own line, with a trailing line break after the last one.
				foreach (string path in ADSearchResult.SearchPathList)
				{
					paths.AppendLine(path);
				}

				result.TxtSrchPath = paths.ToString();
				result.TxtSrchFilter = ADSearchResult.SearchFilter;
				result.TxtTotalUsr = ADSearchResult.ADUserList.Count.ToString();

				// The sync-map labels are filled only when mappings came back; otherwise those
				// fields stay null.
				if (ADSearchResult.SyncMapList.Count > 0)
				{
					result.TxtDesc = GetSyncMapValue(ADSearchResult.SyncMapList, "SYNC.MAP.DESC");
					result.TxtFirstNm = GetSyncMapValue(ADSearchResult.SyncMapList, "SYNC.MAP.FIRSTNAME");
					result.TxtMidNm = GetSyncMapValue(ADSearchResult.SyncMapList, "SYNC.MAP.MIDDLENAME");
					result.TxtLastNm = GetSyncMapValue(ADSearchResult.SyncMapList, "SYNC.MAP.LASTNAME");
					result.TxtCompNm = GetSyncMapValue(ADSearchResult.SyncMapList, "SYNC.MAP.COMPANY");
					result.TxtUsrNm = GetSyncMapValue(ADSearchResult.SyncMapList, "SYNC.MAP.USERNAME");
					result.TxtFxNum = GetSyncMapValue(ADSearchResult.SyncMapList, "SYNC.MAP.FAX");
					result.TxtEml = GetSyncMapValue(ADSearchResult.SyncMapList, "SYNC.MAP.EMAIL");
					result.TxtRouteDigit = GetSyncMapValue(ADSearchResult.SyncMapList, "SYNC.MAP.ROUTINGDIGITS");
					result.TxtTelNum = GetSyncMapValue(ADSearchResult.SyncMapList, "SYNC.MAP.PHONE");
					result.TxtSyncID = GetSyncMapValue(ADSearchResult.SyncMapList, "SYNC.MAP.SYNCID");
					result.TxtGroup = GetSyncMapValue(ADSearchResult.SyncMapList, "SYNC.MAP.GROUP");
					result.TxtDistNm = GetSyncMapValue(ADSearchResult.SyncMapList, "SYNC.MAP.DISTINGUISHEDNAME");
					result.TxtDispNm = GetSyncMapValue(ADSearchResult.SyncMapList, "SYNC.MAP.DISPLAYNAME");
					result.TxtCP = GetSyncMapValue(ADSearchResult.SyncMapList, "SYNC.MAP.COVERPAGE");
				}

				// Semicolons separate the extra properties and empty entries are dropped, so
				// "mail;;title" gives two extra columns.
				string[] split = propertyToRead.Split(new[] {';'}, StringSplitOptions.RemoveEmptyEntries);
				result.PropToRead = split;
				result.Total = ADSearchResult.ADUserList.Count();
				DataTable ADUserListGridData = MapADUserListGrid(ADSearchResult.ADUserList, split);
				result.ADUserList = JsonConvert.SerializeObject(ADUserListGridData);
				result.ADUserColumn = MapHeader(ADUserListGridData.Columns);
				return result;
			}

			/// <summary>
			/// Lazily yields one header per column. Fixed columns get their localized title; any
			/// other column gets its caption, which for a column added by name is the name itself.
			/// Every width is 200.
			/// </summary>
			private IEnumerable<ColumnModel> MapHeader(DataColumnCollection columns)
			{
				Dictionary<string, string> header = GenerateColumnHeader();

				foreach (DataColumn column in columns)
				{
					string colName = column.ColumnName;

					yield return new ColumnModel
					{
						Field = column.ColumnName,
						Title = header.ContainsKey(colName) ? header[colName] : column.Caption,
						Width = "200"
					};
				}
			}

			/// <summary>
			/// Maps each fixed column key to its localized title. GetTableSchema uses these keys,
			/// in this order, to create the fixed columns.
			/// </summary>
			private static Dictionary<string, string> GenerateColumnHeader()
			{
				return new Dictionary<string, string>
				{
					{"colOU", AdminResource.DirectorySyncResource.ColOU},
					{"colExist", AdminResource.DirectorySyncResource.ColExist},
					{"colUsn", AdminResource.DirectorySyncResource.ColUsn},
					{"colDisplay", AdminResource.DirectorySyncResource.ColDisplay},
					{"colDesc", AdminResource.DirectorySyncResource.ColDesc},
					{"colFN", AdminResource.DirectorySyncResource.ColFN},
					{"colLN", AdminResource.DirectorySyncResource.ColLN},
					{"colEmail", AdminResource.DirectorySyncResource.ColEmail},
					{"colFax", AdminResource.DirectorySyncResource.ColFax},
					{"colTel", AdminResource.DirectorySyncResource.ColTel},
					{"colRD", AdminResource.DirectorySyncResource.ColRD},
					{"colGrps", AdminResource.DirectorySyncResource.ColGrps},
					{"colCN", AdminResource.DirectorySyncResource.ColCN},
					{"colDN", AdminResource.DirectorySyncResource.ColDN},
					{"colCP", AdminResource.DirectorySyncResource.ColCP},
					{"colPrio", AdminResource.DirectorySyncResource.ColPrio}
				};
			}

			/// <summary>
			/// Builds one row per user from the user and contact data. colExist is the localized
			/// Yes when UserID is above 0, and each requested extra property is added after the
			/// fixed columns.
			/// </summary>
			private DataTable MapADUserListGrid(List<ADUser> ADUserList, string[] split)
			{
				DataTable dt = GetTableSchema(split);

				if (ADUserList.Count > 0)
				{
					string yesLabel = GlobalResource.Common.Yes;
					string noLabel = GlobalResource.Common.No;

					foreach (ADUser user in ADUserList)
					{
						List<ContactAddress> addrssList = user.UserContact.AddressList;
						DataRow dr = dt.NewRow();
						dr["colOU"] = user.OrgUnit.NullToString();
						dr["colExist"] = user.UserID > 0 ? yesLabel : noLabel;
						dr["colUsn"] = user.ADUserName.NullToString();
						dr["colDisplay"] = user.UserContact.DisplayName.NullToString();
						dr["colDesc"] = user.Description.NullToString();
						dr["colFN"] = user.UserContact.FirstName.NullToString();
						dr["colLN"] = user.UserContact.LastName.NullToString();
						dr["colEmail"] = GetAddress(addrssList, AddressTypeEmail).NullToString();
						dr["colFax"] = GetAddress(addrssList, AddressTypeFax).NullToString();
						dr["colTel"] = GetAddress(addrssList, AddressTypeTel).NullToString();
						dr["colRD"] = user.RoutingDigits.NullToString();
						dr["colGrps"] = user.SecurityGroups.NullToString();
						dr["colCN"] = user.UserContact.CompName.NullToString();
						dr["colDN"] = user.DistinguishedName.NullToString();
						dr["colCP"] = user.CoverPage.NullToString();
						dr["colPrio"] = user.Priority.NullToString();

						foreach (string s in split)
						{
							// Each extra value is read from PropToLoad by its trimmed name, then
							// trimmed, and CRLF breaks become <br/>, so "a\r\nb" shows as
							// "a<br/>b".
							dr[s.Trim()] = user.PropToLoad[s.Trim()].Trim().Replace("\r\n", "<br/>");
						}

						dt.Rows.Add(dr);
					}
				}

				return dt;
			}

			/// <summary>
			/// Creates the fixed columns first, then one column per trimmed extra name. An extra
			/// name that repeats a fixed key or another extra name makes Columns.Add throw
			/// DuplicateNameException.
			/// </summary>
			private DataTable GetTableSchema(string[] split)
			{
				DataTable dt = new DataTable();

				foreach (KeyValuePair<string, string> u in GenerateColumnHeader())
				{
					dt.Columns.Add(u.Key);
				}

				if (split.Any())
				{
					foreach (string s in split)
					{
						dt.Columns.Add(s.Trim());
					}
				}

				return dt;
			}

			/// <summary>
			/// Returns the DisplayAddress of the first address of the given type, or null when the
			/// user has none.
			/// </summary>
			private string GetAddress(List<ContactAddress> addrssList, int AddressTypeID)
			{
				return addrssList.Where(a => a.AddressTypeID == AddressTypeID)
					.Select(a => a.DisplayAddress)
					.FirstOrDefault();
			}

			private string GetSyncMapValue(List<SyncMap> syncMapList, string syncMapID)
			{
				// Strips the provider prefix and one separator character from SyncMapID, then
				// trims and upper-cases it before comparing: with ProviderType "XY",
				// "XY.sync.map.email" becomes "SYNC.MAP.EMAIL". Only the first active match
				// counts, and every SyncMapID must be longer than its ProviderType or Substring
				// throws.
				SyncMap ret = syncMapList.Find(sm =>
					sm.SyncMapID.Substring(sm.ProviderType.Length + 1).Trim().ToUpperInvariant().Equals(syncMapID) &&
					sm.IsActive);

				if (ret != null)
				{
					return ret.SyncMapValue;
				}

				return string.Empty;
			}
		}
	}
}
