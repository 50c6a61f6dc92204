/*
 * Loads one domain address-book record by id through MediatR and maps it into a flat Model for the
 * admin domain-management screens. The Query carries the id as a string. QueryHandler converts
 * that id, fetches the record from the retrieval layer, runs the stored login password through
 * InfoSecure with ControlKey, and copies the other fields across one to one.
 */
using FENNOLIN.BL;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.DL;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Extension;
using MediatR;
using System;
using System.Threading;
using System.Threading.Tasks;
using FENNOLIN.Entity.Dir;
using FENNOLIN.Secure;
using FENNOLIN.Entity.ViewModels;
using static FENNOLIN.Entity.ViewModels.AccountModels;

namespace FENNOLIN.SL.Admin.DomainManagement
{
    public sealed class GetAddrBook
    {
        #region Model
        /// <summary>
        /// Flat view of an address-book record. LoginPasswordIsEncrypted tells whether LogPassword
        /// came from a stored, non-empty password.
        /// </summary>
        public class Model
        {
            public string ServerName { get; set; }
            public string ClientID { get; set; }
            public string TenantID { get; set; }
            public long? DomainID { get; set; }
            public string LogUserID { get; set; }
            public string LogPassword { get; set; }
            public bool LoginPasswordIsEncrypted { get; set; }
            public string LogDomain { get; set; }
            public string PublicAddrBook { get; set; }
            public bool FormBasedAuthentication { get; set; }
            public string QueryExpr { get; set; }
            public string AddrBookConnString { get; set; }

        }
        #endregion
        #region Validator
        public class Query : IRequest<Model>
        {
            public string Id { get; set; }
        }
        #endregion
        #region Handler
        /// <summary>
        /// Read once, when the type is initialized, from AddressBooks.ControlKey, so this handler
        /// uses the same key as AddressBooks.
        /// </summary>
        public static readonly string ControlKey = AddressBooks.ControlKey;
        public sealed class QueryHandler : IRequestHandler<Query, Model>
        {
            private readonly IObjRetrieval _objRetrieval;
            private readonly IAuthUserContext _authUserContext;

            public QueryHandler(IObjRetrieval objRetrieval, IAuthUserContext authUserContext)
            {
                _objRetrieval = objRetrieval;
                _authUserContext = authUserContext;
            }
            public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
            {
                try
                {
                    // The string id is converted with ConvertToInt before the lookup. How an id
                    // that cannot be parsed is handled depends on ConvertToInt and the retrieval
                    // layer.
                    AddrBook _addrBk = _objRetrieval.GetDomainAddrBook(request.Id.ConvertToInt());
                    // A null or empty stored password skips the InfoSecure call and yields an
                    // empty string, so the call only runs on a non-empty value.
                    string decryptedPassword = string.IsNullOrEmpty(_addrBk.LoginPassword) ? string.Empty : InfoSecure.GARTEVIOEncrypt(_addrBk.LoginPassword, ControlKey);
                    return new Model
                    {
                        DomainID = _addrBk.DomainID,
                        LogPassword = decryptedPassword,
                        LogUserID = _addrBk.LoginUserID,
                        LogDomain = _addrBk.LoginDomain,
                        PublicAddrBook = _addrBk.PublicAddressBook,
                        ServerName = _addrBk.ServerAddress,
                        FormBasedAuthentication = _addrBk.FBAEnabled,
                        AddrBookConnString = _addrBk.ConnectionStringX,
                        LoginPasswordIsEncrypted = !string.IsNullOrEmpty(_addrBk.LoginPassword),
                        QueryExpr = _addrBk.QueryExpression,
                        ClientID = _addrBk.ClientID,
                        TenantID = _addrBk.TenantID
                    };

                }
                catch (Exception)
                {
                    // A bare throw rethrows with the original stack trace, so callers see the same
                    // exception they would get without the try block.
                    throw;
                }
            }
        }
        #endregion
    }
}
