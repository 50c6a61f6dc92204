/*
 * Returns one page of shared address-book contacts through MediatR, with optional search text and
 * sorting. A Query carries the paging and sort fields plus the paths used to build the grid's
 * column layout. QueryHandler defaults the sort direction, turns the sort key into a column name,
 * and fetches rows from IGridRetrieval. It then maps each row to a ContactDetail and fills a Model
 * with the list, its JSON copy, the column definitions and the item count. That count is read from
 * the retrieval service after the fetch.
 */
using System;
using MediatR;
using System.Linq;
using System.Threading;
using System.Collections.Generic;
using System.Threading.Tasks;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.SL.Extension;

namespace FENNOLIN.SL.User.AddressBook
{
    public sealed class SharedContact
    {
        /// <summary>
        /// Result of a Query; the handler fills ContactList, RowData, ColumnData and Count.
        /// </summary>
        public class Model : IRequest
        {
            public int Size { get; set; }

            public string Message { get; set; }

            public List<ContactDetail> ContactList { get; set; }

            public string RowData { get; set; }

            public string ColumnData { get; set; }

            public int Count { get; set; }
        }

        public class ContactDetail
        {
            public string Id { get; set; }

            public string DisplayName { get; set; }

            public string ContactType { get; set; }

            public string FirstName { get; set; }

            public string LastName { get; set; }

            public string CompanyName { get; set; }

            public string PreferAddress { get; set; }

            public string Owner { get; set; }
        }

        /// <summary>
        /// Take, Page, SortBy and Direction come from Pagination and are read or overwritten by the
        /// handler.
        /// </summary>
        public class Query : SL.Common.Pagination, IRequest<Model>
        {
            public string SearchText { get; set; }

            public string FolderName { get; set; } 

            public string XmlDefaultFilePath { get; set; } 
        }

        public sealed class QueryHandler : IRequestHandler<Query, Model>
        {
            private readonly IGridRetrieval _gridRetrieval;

            public QueryHandler(IGridRetrieval gridRetrieval)
            {
                _gridRetrieval = gridRetrieval;
            }

            public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
            {
                // Fix "Sort Error" in case User is not clicked any column header.
                request.Direction = string.IsNullOrEmpty(request.Direction) ? "NONE" : request.Direction;

                // A null Take means no limit, so every matching row is requested; a null Page
                // starts at page 1.
                int take = request.Take ?? int.MaxValue;

                int page = request.Page ?? 1;

                // Enum.Parse throws if the upper-cased, trimmed text names no OrderBy member, so
                // "asc" is parsed as "ASC".
                var sortOrder = (FENNOLIN.BP.OrderBy)Enum.Parse(typeof(FENNOLIN.BP.OrderBy), request.Direction.ToUpper().Trim());

                // Overwrites the request's SortBy with the column name; an unknown key becomes an
                // empty string.
                request.SortBy = FormatSort(request.SortBy);

                IEnumerable<object> table = _gridRetrieval.GetSharedContactDt(page, take, request.SortBy, sortOrder, request.SearchText);

                var model = new Model();

                // Select is deferred, so these lookups run only when ToList enumerates the rows;
                // each row is read as a dictionary keyed by column name.
                var transaction = table.Select(x =>
                {
                    var a = (IDictionary<string, object>)(dynamic)x;
                    return new ContactDetail
                    {
                        Id =          ConversionUtils.ConvertToString(a["xContactID"]),
                        CompanyName = ConversionUtils.ConvertToString(a["xCompanyName"]),
                        ContactType = Localize.ContactType(ConversionUtils.ConvertToInt(a["xContactTypeID"])),
                        DisplayName = ConversionUtils.ConvertToString(a["xDisplayName"]),
                        FirstName =   ConversionUtils.ConvertToString(a["xFirstName"]),
                        LastName =    ConversionUtils.ConvertToString(a["xLastName"]),
                        PreferAddress=ConversionUtils.ConvertToString(a["xPreferAddress"]),
                        Owner =       ConversionUtils.ConvertToString(a["xOwnerUserName"])
                    };
                });
                
                model.ContactList = transaction.AsQueryable().ToList();
                // The same rows are also kept as a JSON string.
                model.RowData = model.ContactList.ToJsonString();
                model.ColumnData = UserAddressBookHelper.SetGridColumn(request.XmlDefaultFilePath, request.FolderName);
                model.Count = _gridRetrieval.ItemCount;
                // All work above is synchronous, so the finished model is wrapped in a completed
                // task.
                return await Task.FromResult(model);
            }
            
            /// <summary>
            /// Keys match exactly and are case-sensitive, so "firstname" gives "xFirstName" but
            /// "FirstName" gives an empty string.
            /// </summary>
            private string FormatSort(string request)
            {
                if (string.IsNullOrEmpty(request))
                    return string.Empty;

                string response = string.Empty;

                switch (request)
                {
                    case "companyname":
                        response = "xCompanyName";
                        break;
                    case "contacttype":
                        response = "xContactType";
                        break;
                    case "displayname":
                        response = "xDisplayName";
                        break;
                    case "firstname":
                        response = "xFirstName";
                        break;
                    case "lastname":
                        response = "xLastName";
                        break;
                    case "preferaddress":
                        response = "xPreferAddress";
                        break;
                    case "owner":
                        response = "xOwnerUserName";
                        break;
                }

                return response;
            }
        }
    }
}
