/*
 * A MediatR query that loads the contacts for an Id, maps each row by column position into a
 * ContactDetail, and optionally filters them by a case-insensitive substring. It returns the list,
 * its JSON and its count, together with a JSON grid column definition. UserAddressBookHelper
 * builds that definition by finding the folder's header list in an XML file and giving each column
 * a localized title.
 */
using FENNOLIN;
using FENNOLIN.SL.Extension;
using MediatR;
using System;
using System.Collections.Generic;
using System.Data;
using System.Web.UI.WebControls;
using System.Xml;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using WelsaRix.Web.Localization.Global;



namespace FENNOLIN.SL.User.AddressBook
{
	public sealed class ExchangeContact
	{
        public class Model : IRequest
        {
            public int Size { get; set; }
            public string Message { get; set; }
            public List<ContactDetail> ContactList { get; set; }
            public string RowData { get; set; }
            public string ColumnData { get; set; }
            public string FolderName { get; set; }
            public int Count { get; set; }
           
        }
        public class ContactDetail
        {
            public string DisplayName { get; set; }
            public string FirstName { get; set; }
            public string MiddleName { get; set; }
            public string LastName { get; set; }
            public string CompanyName { get; set; }
            public string Address { get; set; }
            public string AddressType { get; set; }
            public string NotifyAddress { get; set; }
        }

        /// <summary>
        /// Id selects the contacts, SearchText filters them, and FolderName with XmlDefaultFilePath
        /// chooses the grid columns.
        /// </summary>
        public class Query : IRequest<Model>
        {
            public string Id { get; set; }
            public string SearchText { get; set; }
            public string FolderName { get; set; }
            public string XmlDefaultFilePath { get; set; }
        }

        public sealed class QueryHandler : IRequestHandler<Query, Model>
        {
            private readonly BP.IF.Retr.IGridRetrieval _gridRetrieval;

            public QueryHandler(BP.IF.Retr.IGridRetrieval gridRetrieval)
            {
                _gridRetrieval = gridRetrieval;
            }
            public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
            {
                var dataRetrieved = _gridRetrieval.GetExchContactsDt(request.Id);
                Model resource = new Model();
                List<Model> resources = new List<Model>();

                // Each row is cast to DataRow and read by position: 0 display name, 1 first, 2
                // middle, 3 last, 4 company, 6 address, and 5 an int code passed through
                // AddressType; NotifyAddress is always empty.
                var cs = dataRetrieved.Select(x => new ContactDetail()
                {
                    DisplayName = ((DataRow)x).ItemArray[0].ConvertToString(),
                    FirstName = ((DataRow)x).ItemArray[1].ConvertToString(),
                    MiddleName = ((DataRow)x).ItemArray[2].ConvertToString(),
                    LastName = ((DataRow)x).ItemArray[3].ConvertToString(),
                    CompanyName = ((DataRow)x).ItemArray[4].ConvertToString(),
                    Address = ((DataRow)x).ItemArray[6].ConvertToString(),
                    AddressType = ((DataRow)x).ItemArray[5].ConvertToInt().AddressType(),
                    NotifyAddress = ""
                }).AsQueryable();

                // A null or empty search leaves every contact; otherwise a contact is kept if any
                // of six fields contains the text, so "smi" matches LastName "Smith". MiddleName
                // is not searched.
                if (!string.IsNullOrEmpty(request.SearchText))
                {
                    cs = cs.Where(q => q.DisplayName.ToLower().Contains(request.SearchText.ToLower()) ||
                                            q.FirstName.ToLower().Contains(request.SearchText.ToLower()) ||
                                            q.LastName.ToLower().Contains(request.SearchText.ToLower()) ||
                                            q.CompanyName.ToLower().Contains(request.SearchText.ToLower()) ||
                                            q.Address.ToLower().Contains(request.SearchText.ToLower()) ||
                                            q.AddressType.ToLower().Contains(request.SearchText.ToLower())
                                      );
                }

                resource.ContactList = cs.ToList();
                resource.RowData = resource.ContactList.ToJsonString();
                // The column definition depends only on the XML file and folder name, not on which
                // contacts were found.
                resource.ColumnData = UserAddressBookHelper.SetGridColumn(request.XmlDefaultFilePath,  request.FolderName);
                // Count enumerates the deferred query again, re-running the mapping and filter.
                resource.Count = cs.Count();

                // The work above is synchronous, so the returned task is already complete.
                return await Task.FromResult(resource);
            }
            

        }
    }

    public class UserAddressBookHelper
    {
        /// <summary>
        /// One grid column: field key, display title, width text such as "150px" or "auto", and a
        /// hidden flag.
        /// </summary>
        public class ColumnModel
        {
            public string field { get; set; }
            public string title { get; set; }
            public string width { get; set; }
            public bool hidden { get; set; }
        }

        /// <summary>
        /// Reads the AddressBookGridHeader XML element by element and returns the headers attribute
        /// of the first Folder whose name matches folderName ignoring case, or "" if none does.
        /// </summary>
        public static string GetHeaders(string filePath, string folderName)
        {
            string targetFolder = folderName;
            XmlTextReader reader = ConversionUtils.GetXmlTextByName(filePath, "AddressBookGridHeader");
            // With no resolver, external DTDs or entities referenced by the XML are not fetched.
            reader.XmlResolver = null;
            string name = "0";
            string result = "";
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.Name.Trim().Equals("Folder"))
                    {
                        name = reader.GetAttribute("name");

                        if (targetFolder.ToUpperInvariant().Equals(name.ToUpperInvariant()))
                        {
                            return reader.GetAttribute("headers");
                        }
                    }
                }
            }

            return result;
        }

        public static string SetGridColumn(string XmlDefaultFilePath, string FolderName)
        {
            // When no folder matches, the empty string splits to no entries, leaving only the
            // hidden Id column.
            string[] headers = GetHeaders(XmlDefaultFilePath, FolderName).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            Dictionary<string, string> columnHeaders = GenerateColumnHeader();

            List<ColumnModel> columns = new List<ColumnModel>();

            for (int i = 0; i < headers.Length; i++)
            {
                ColumnModel model = new ColumnModel();

                // Each entry is "Field" or "Field|width": "DisplayName|150" gives field
                // DisplayName and width "150px", and "Address" gives width "auto". Every field
                // must be a key of GenerateColumnHeader, or the indexer throws
                // KeyNotFoundException.
                var strArray = headers[i].Split('|');
                var header = strArray[0].Trim();

                model.field = header;
                model.title = columnHeaders[header];

                if (strArray.Length > 1)
                {
                    model.width = strArray[1] + "px";
                }
                else
                {
                    model.width = "auto";
                }
                model.hidden = false;
                columns.Add(model);
            }

            // A hidden Id column is always appended after the configured columns.
            ColumnModel subModel = new ColumnModel();
            subModel.field = "Id";
            subModel.title = columnHeaders[subModel.field];
            subModel.width = "auto";
            subModel.hidden = true;
            columns.Add(subModel);

            return columns.ToJsonString();
        }

        /// <summary>
        /// Maps each field key to its localized title; the dictionary is rebuilt on every call.
        /// </summary>
        public static Dictionary<string, string> GenerateColumnHeader()
        {
            return new Dictionary<string, string>
            {
                { "Id", WelsaRix.Web.Localization.Global.Common.Id },
                { "DisplayName", CommonContacts.DisplayName },
                { "ContactType", CommonContacts.ContactType },
                { "FirstName", CommonContacts.FirstName },
                { "LastName", CommonContacts.LastName },
                { "CompanyName", CommonContacts.CompanyName },
                { "PreferredDeliveryAddress", CommonContacts.PrefDeliveryAddr },
                { "Visibility", CommonContacts.Visibility },
                { "Owner", CommonContacts.Owner },
                { "Address", CommonContacts.Address },
                { "AddressType", CommonContacts.AddressType },
                { "NotifyAddress", CommonContacts.NotifyAddress }
            };
        }
    }
}
