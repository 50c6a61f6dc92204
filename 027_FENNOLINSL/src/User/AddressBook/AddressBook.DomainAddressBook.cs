/*
 * Answers three read requests about domain address books, each a request type paired with a
 * handler that maps stored data into flat models. The list handler splits "id||name" strings from
 * the object retrieval service into Model rows. The detail handler loads one address book by
 * numeric id and copies only the connection fields that match its connection type. The
 * internal-list handler turns the entries of a domain's contact data sources into Model rows. The
 * handlers share no state and build a fresh list or model on every call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using FENNOLIN.BL.Data;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Extension;
using FENNOLIN.Entity;
using FENNOLIN.Secure;
using Exception = System.Exception;

namespace FENNOLIN.SL.User.AddressBook
{
    /// <summary>
    /// Holds the request, model and handler types as nested classes; the outer class itself carries
    /// only the shared ControlKey.
    /// </summary>
    public sealed class DomainAddressBook
    {
        /// <summary>
        /// The key AddressBooksUser decrypts the posted login password with.
        /// </summary>
        public static readonly string ControlKey = Admin.DomainManagement.AddressBooksUser.ControlKey;

        /// <summary>
        /// List row; every handler here fills only Id and Name.
        /// </summary>
        public class Model : ISlModel
        {
            public string Id { get; set; }
            public string Name { get; set; }
            public string Category { get; set; }
        }

        /// <summary>
        /// Full address book detail. Connection fields keep their defaults unless the record is an
        /// external address book, and AddrBookConnTypeID decides which group of them is filled.
        /// </summary>
        public class ModelDetail : ISlModel
        {
            public string Id { get; set; }
            public string DomainId { get; set; }
            public string Name { get; set; }
            public string Description { get; set; }
            public Int32 VisibilityId { get; set; }
            public Int32 AddrBookConnTypeID { get; set; }
            public bool IsAddressBookExt { get; set; }
            public string ConnectionString { get; set; }
            public string QueryExpression { get; set; }
            public string ServerAddress { get; set; }
            public bool FBAEnabled { get; set; }
            public string LoginDomain { get; set; }
            public string LoginUserId { get; set; }
            /// <summary>
            /// As filled by QueryDetailHandler, this holds the stored password encrypted with
            /// ControlKey, or an empty string when none is stored.
            /// </summary>
            public string LoginPassword { get; set; }
            public bool LoginPasswordIsEncrypted { get; set; }
            public string PublicAddressBook { get; set; }
            public string ClientID { get; set; }
            public string TenantID { get; set; }
        }

        public class Query : ISlRequest<List<Model>>
        {
        }

        public class QueryDetail : ISlRequest<ModelDetail>
        {
            public string Id { get; set; }
        }

        /// <summary>
        /// Both ids arrive as strings and are parsed to long by the handler.
        /// </summary>
        public class QueryDomainInternalList : ISlRequest<List<Model>>
        {
            public string UserId { get; set; }
            public string DomainId { get; set; }
        }

        public class AddressBookListQueryModel
        {
            public string AddressBookId { get; set; }
            public string AddressBook { get; set; }
            public string DomainId { get; set; }
        }

        public sealed class QueryHandler : ISlRequestHandler<Query, List<Model>>
        {
            private readonly IGridRetrieval _gridRetrieval;
            private readonly IAuthUserContext _authUserContext;
            private readonly IObjRetrieval _objRetrieval;

            public QueryHandler(
                IGridRetrieval gridRetrieval,
                IAuthUserContext authUserContext,
                IObjRetrieval objRetrieval)
            {
                _gridRetrieval = gridRetrieval;
                _authUserContext = authUserContext;
                _objRetrieval = objRetrieval;
            }

            public async Task<List<Model>> Handle(Query request, CancellationToken cancellationToken)
            {
                // Each element is expected to hold an id and a name joined by "||".
                var domainAddrBook = _objRetrieval.GetAddressBookByDomain();
                var results = new List<Model>();
                for (int i = 0; i < domainAddrBook.Length; i++)
                {
                    var viewModel = new Model();
                    var columns = new[] { "||" };
                    // StringSplitOptions.None keeps empty parts, so "7||" gives Id "7" and Name
                    // "". Example: "12||Sales" gives Id "12" and Name "Sales". A string without
                    // "||" yields a single part, and reading index 1 then throws
                    // IndexOutOfRangeException.
                    var itemColumn = domainAddrBook[i].Split(columns, StringSplitOptions.None);
                    viewModel.Id = itemColumn[0];
                    viewModel.Name = itemColumn[1];
                    results.Add(viewModel);
                }

                return results;
            }
        }

        public sealed class QueryDetailHandler : ISlRequestHandler<QueryDetail, ModelDetail>
        {
            private readonly IGridRetrieval _gridRetrieval;
            private readonly IAuthUserContext _authUserContext;
            private readonly IObjRetrieval _objRetrieval;

            public QueryDetailHandler(
                IGridRetrieval gridRetrieval,
                IAuthUserContext authUserContext,
                IObjRetrieval objRetrieval)
            {
                _gridRetrieval = gridRetrieval;
                _authUserContext = authUserContext;
                _objRetrieval = objRetrieval;
            }

            public async Task<ModelDetail> Handle(QueryDetail request, CancellationToken cancellationToken)
            {
                // A null or empty Id leaves 0, which is then passed to GetDomainAddrBook; a
                // non-numeric Id makes int.Parse throw FormatException.
                var Id = 0;
                if (!string.IsNullOrEmpty(request.Id))
                {
                    Id = int.Parse(request.Id);
                }
                var domainGroup = _objRetrieval.GetDomainAddrBook(Id);
                var model = new ModelDetail();

                model.Id = domainGroup.AddrBookID.ToString();
                model.DomainId = domainGroup.DomainID.ToString();
                model.Name = domainGroup.AddrBookName;
                model.Description = domainGroup.Desc;
                // VisibilityID and ConnectionType are read with .Value, so the record must carry
                // both, while a null IsAddrBookExt counts as false.
                model.VisibilityId = domainGroup.VisibilityID.Value;
                model.IsAddressBookExt = domainGroup.IsAddrBookExt.GetValueOrDefault();
                model.AddrBookConnTypeID = domainGroup.ConnectionType.Value;
                // Types up to 2 use a connection string plus a query, and higher types use server
                // and login settings. Example: type 3 with IsAddrBookExt true fills ServerAddress
                // through TenantID and leaves ConnectionString null. With IsAddrBookExt false,
                // neither group is filled for any type.
                if (model.AddrBookConnTypeID <= 2 
                    && domainGroup.IsAddrBookExt.GetValueOrDefault())
                {
                    model.ConnectionString = domainGroup.ConnectionStringX;
                    model.QueryExpression = domainGroup.QueryExpression;
                }
                else if (model.AddrBookConnTypeID > 2
                    && domainGroup.IsAddrBookExt.GetValueOrDefault())
                {
                    model.ServerAddress = domainGroup.ServerAddress;
                    model.FBAEnabled = domainGroup.FBAEnabled;
                    model.LoginDomain = domainGroup.LoginDomain;
                    model.LoginUserId = domainGroup.LoginUserID;
                    // The password leaves the handler encrypted with ControlKey, the key
                    // AddressBooksUser decrypts posted passwords with. A null or empty stored
                    // password becomes an empty string and is not encrypted.
                    model.LoginPassword = string.IsNullOrEmpty(domainGroup.LoginPassword) ? string.Empty : InfoSecure.GARTEVIOEncrypt(domainGroup.LoginPassword, ControlKey);
                    // Set to true exactly when a non-empty encrypted value was produced above.
                    model.LoginPasswordIsEncrypted = !string.IsNullOrEmpty(model.LoginPassword);
                    model.PublicAddressBook = domainGroup.PublicAddressBook;
                    model.ClientID = domainGroup.ClientID;
                    model.TenantID = domainGroup.TenantID;
                }
                
                return model;
            }

        }
            /// get domain internal list
            public sealed class QueryDomainInternalListHandler : ISlRequestHandler<QueryDomainInternalList, List<Model>>
        {            
            /// <summary>
            /// Held but not read by Handle, which calls the static DataRetrieval directly.
            /// </summary>
            private readonly IAuthUserContext _authUserContext;
            
            public QueryDomainInternalListHandler(               
                IAuthUserContext authUserContext)
            {                
                _authUserContext = authUserContext;
            }

            /// <summary>
            /// The TryParse results are ignored, so a missing or unparsable UserId or DomainId is
            /// passed on as 0.
            /// </summary>
            public async Task<List<Model>> Handle(QueryDomainInternalList request, CancellationToken cancellationToken)
            {
                long userId;
                long.TryParse(request.UserId, out userId);
                long domainId;
                long.TryParse(request.DomainId, out domainId);
                // Each returned item is cast to DictionaryEntry. Its Key becomes Id and its Value
                // becomes Name through ToString, so a null Key or Value throws
                // NullReferenceException.
                var domainDataSources = DataRetrieval.GetDomainDataSources(userId, RetrieveTypes.Contact_Addrbooks, domainId);
                var viewModels = new List<Model>();
                foreach (var item in domainDataSources)
                {
                    var viewModel = new Model();
                    viewModel.Id = ((DictionaryEntry)item).Key.ToString();
                    viewModel.Name = ((DictionaryEntry)item).Value.ToString();
                    viewModels.Add(viewModel);
                }

                return viewModels;
            }
        }
    }
}
