/*
 * Holds the MediatR requests and handlers behind the domain address book admin screens: saving one
 * address book, testing or previewing an external source, deleting books and moving them to
 * another domain. The form posts string fields, and each handler turns them into an AddrBook
 * entity or id lists before calling the admin manager. The save and test handlers fill the entity
 * the same way: external books below the Exchange connection type keep a connection string and
 * query, while higher types keep server, login and password. A password flagged as encrypted is
 * decrypted with ControlKey before it reaches the entity.
 */
using FluentValidation;
using FENNOLIN.BP;
using FENNOLIN.BP.Identity;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.Entity.Dir;
using FENNOLIN.SL.Extension;
using MediatR;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.Admin.DomainManagement
{
    public sealed class AddressBooks
    {
        /// <summary>
        /// Key of the login password sent to the page and posted back encrypted (GetAddrBook
        /// encrypts it): appSettings addrbook:ControlKey, else the built-in value.
        /// </summary>
        public static readonly string ControlKey = System.Configuration.ConfigurationManager.AppSettings["addrbook:ControlKey"] ?? "<control-key>";

        /// <summary>
        /// Result of a save; AddressBookId is the id that SaveDomainAddrBook returns, for a new
        /// book or an updated one.
        /// </summary>
        public class Record : IRequest
        {
            public int AddressBookId { get; set; }
        }

        /// <summary>
        /// Save request carrying the form's raw values, mostly strings, which CommandHandler
        /// parses; an empty Id means create, otherwise update.
        /// </summary>
        public class RecordQuery : IRequest<Record>
        {
            public string Id { get; set; }
            public string DomainID { get; set; }
            public string AddrBookName { get; set; }
            public string AddressBookType { get; set; }
            public string ConnectionType { get; set; }
            public string VisibilityID { get; set; }
            public string Desc { get; set; }
            public string ConnectionString { get; set; }
            public string QueryExpression { get; set; }
            public string ServerAddress { get; set; }
            public string ClientID { get; set; }            
            public string TenantID { get; set; }      
            public string LoginDomain { get; set; }
            public string LoginUserID { get; set; }
            public string LoginPassword { get; set; }
            /// <summary>
            /// True when LoginPassword holds the encrypted form sent to the page, so the handler
            /// must decrypt it with ControlKey.
            /// </summary>
            public bool LoginPasswordIsEncrypted { get; set; }
            public bool FormBasedAuthExch2003 { get; set; }
            public bool IsAddrBookExt { get; set; }
            public string UserId { get; set; }
            public string PublicAddressBook { get; set; }
        }

        /// <summary>
        /// Rejects a save whose AddrBookName is null or empty, with a localized RequiredField
        /// message.
        /// </summary>
        public class ModelValidator : AbstractValidator<RecordQuery>
        {
            public ModelValidator(IIdentityCollaborator collaborator)
            {
                RuleFor(m => m.AddrBookName)
                                .NotEmpty()
                                .WithLocalizedMessage(typeof(WelsaRix.Web.Localization.Global.ErrorMessage), "RequiredField");
            }
        }

        /// <summary>
        /// Outcome of a test or preview: result is the connection test status, and
        /// JsonArryExternalSource is the read rows as JSON, an empty table when only a test ran.
        /// </summary>
        public class TestReadModel : IRequest
        {
            public bool result { get; set; }
            public string ErrMsg { get; set; }
            public string JsonArryExternalSource { get; set; }
        }

        public class DeleteRecords : IRequest
        {
            public int[] Ids { get; set; }
        }

        public class MoveToDomainRecords : IRequest
        {
            public string[] Ids { get; set; }
            public string DomainId { get; set; }
        }

        /// <summary>
        /// Test or preview request; Action picks the operation, and UserName and Filter narrow the
        /// rows read from the external source.
        /// </summary>
        public class TestReadQuery: IRequest<TestReadModel>
        {
            public string DomainID { get; set; }
            public string Desc { get; set; }
            public string VisibilityID { get; set; }
            public string ConnectionType { get; set; }
            public string AddrBookName { get; set; }
            public string ConnectionString { get; set; }
            public string QueryExpression { get; set; }
            public string ServerAddress { get; set; }
            public string LoginDomain { get; set; }
            public string LoginUserID { get; set; }
            public string LoginPassword { get; set; }
            public bool LoginPasswordIsEncrypted { get; set; }
            public string PublicAddressBook { get; set; }
            public bool FormBasedAuthExch2003 { get; set; }
            public string IsAddrBookExt { get; set; }
            public string UserName { get; set; }
            public string Filter { get; set; }
            public string Action { get; set; }
            public string TenantID { get; set; }
            public string ClientID { get; set; }
        }

        #region MediatR 

        /// <summary>
        /// Builds a throwaway AddrBook from the form without saving it, then tests the connection
        /// or reads sample rows from the external source.
        /// </summary>
        public sealed class TestReadQueryHandler : IRequestHandler<TestReadQuery, TestReadModel>
        {
            private readonly IAdminManager _adminMgr;
            /// <summary>
            /// Set only from non-empty request values; for an empty value the handler uses whatever
            /// the field already holds, null or 0 on a fresh instance.
            /// </summary>
            private string description;
            private int visibilityId;
            private int connectionType;



            public TestReadQueryHandler(IAdminManager adminManager)
            {                
                _adminMgr = adminManager;
            }

            /// <summary>
            /// Runs synchronously, since nothing is awaited, and returns a completed task.
            /// </summary>
            public async Task<TestReadModel> Handle(TestReadQuery request, CancellationToken cancellationToken)
            {
                // Prevent Null in Method search
                request.UserName = request.UserName ?? string.Empty;
                // ReadExtSource below receives these trimmed, and Trim on null would throw.
                request.Filter = request.Filter ?? string.Empty;

                try
                {
                    if (!string.IsNullOrEmpty(request.Desc))
                        description = request.Desc;

                    if (!string.IsNullOrEmpty(request.VisibilityID))
                        visibilityId = request.VisibilityID.ConvertToInt();

                    if (!string.IsNullOrEmpty(request.ConnectionType))
                        connectionType = request.ConnectionType.ConvertToInt();

                    AddrBook entity = new AddrBook
                    {
                        DomainID = request.DomainID.ConvertToLong(),
                        AddrBookName = request.AddrBookName.ConvertToString(),
                        Desc = description,
                        VisibilityID = visibilityId,
                        IsAddrBookExt = request.IsAddrBookExt.ToBoolean(),
                        ConnectionType = connectionType
                    };

                    // A non-external book keeps no connection string or query, so the else branch
                    // blanks both.
                    if (entity.IsAddrBookExt.Value)
                    {
                        // Types numbered below Exchange are queried with a connection string and
                        // query expression; Exchange and higher types connect through a server
                        // address and login.
                        if (entity.ConnectionType < (int?)ConnectionTypeEnum.Exchange)
                        {
                            // Trimming only newline characters removes line breaks the text area
                            // adds at either end, but leaves spaces and inner line breaks.
                            entity.ConnectionStringX = request.ConnectionString.ConvertToString().Trim(new char[] { '\n', '\r' });
                            entity.QueryExpression = request.QueryExpression.ConvertToString().Trim(new char[] { '\n', '\r' });
                        }
                        else
                        {
                            entity.ServerAddress = request.ServerAddress.ConvertToString();
                            entity.LoginDomain = request.LoginDomain.ConvertToString();
                            entity.LoginUserID = request.LoginUserID.ConvertToString();

                            // if previous password is still same, set IsEncrpted false automatically so that it will not decrypt it again.
                            request.LoginPasswordIsEncrypted = (string.IsNullOrEmpty(request.LoginPassword) || !request.LoginPasswordIsEncrypted) ? false : true;
                            // Example: a password posted back unchanged from the page arrives
                            // encrypted with the flag set and is decrypted; a newly typed one is
                            // used as it is; an empty one becomes an empty string.
                            entity.LoginPassword = string.IsNullOrEmpty(request.LoginPassword) ? string.Empty : (request.LoginPasswordIsEncrypted.ToBool()) ?
                                                FENNOLIN.Secure.InfoSecure.GARTEVIODecrypt(request.LoginPassword, AddressBooks.ControlKey) :
                                                request.LoginPassword;

                            entity.PublicAddressBook = request.PublicAddressBook.ConvertToString();
                            entity.ConnectionStringX = string.Empty;
                            entity.QueryExpression = string.Empty;

                            // Tenant and client ids are copied for every server-based type here,
                            // while the save handler keeps them only for Google.
                            entity.TenantID = request.TenantID;
                            entity.ClientID = request.ClientID;

                            if (entity.ConnectionType == (int?)ConnectionTypeEnum.Exchange)
                                entity.FBAEnabled = request.FormBasedAuthExch2003;
                        }
                    }
                    else
                    {
                        entity.ConnectionStringX = string.Empty;
                        entity.QueryExpression = string.Empty;
                    }

                    var status = false;
                    var errMsg = string.Empty;
                    DataTable dt = new DataTable();

                    // Action 12 runs only a connection test and leaves dt as an empty table; any
                    // other value reads rows and leaves status false and errMsg empty.
                    if (request.Action.ConvertToInt() == 12)
                    {
                        status = (_adminMgr as IDirManager).TestExtConnection(entity, out errMsg);
                    }
                    else
                    {
                        dt = (_adminMgr as IDirManager).ReadExtSource(entity,
                                                request.UserName.Trim(), request.Filter.Trim());

                        // Adds the label columns the preview grid shows.
                        dt = ProcessDataTable(ref dt);
                    }

                    var model = new TestReadModel()
                    {
                        result = status,
                        JsonArryExternalSource = dt.ToJsonString(),
                        ErrMsg = errMsg
                    };

                    return model;
                }
                catch (Exception)
                {
                    // Rethrows the exception unchanged, keeping its stack trace.
                    throw;
                }
            }

            /// <summary>
            /// Process DataTable to append Array
            /// </summary>
            /// <param name="dt"></param>
            /// <returns></returns>
            private DataTable ProcessDataTable(ref DataTable dt)
            {
                // Appends three string columns holding display labels derived from columns already
                // in each row.
                DataColumn dc = new DataColumn();
                dc.ColumnName = "xAddressTypeLabel";
                dc.DataType = typeof(String);

                DataColumn dc2 = new DataColumn();
                dc2.ColumnName = "xIsRRSOnLabel";
                dc2.DataType = typeof(String);

                DataColumn dc3 = new DataColumn();
                dc3.ColumnName = "xIsRRFOnLabel";
                dc3.DataType = typeof(String);

                dt.Columns.AddRange(new DataColumn[] { dc, dc2, dc3 });

                // The index loop acts at fixed steps: at 3, 5 and 6 it reads source columns 6, 8
                // and 9, and at 10, 11 and 12 it writes the labels. So the source table needs at
                // least ten columns, for example 10 source columns plus 3 added gives 13 items.
                foreach (DataRow row in dt.Rows)
                {
                    string xtype = string.Empty;
                    string xstamp = string.Empty;
                    string xfstamp = string.Empty;
                    row.BeginEdit();
                    for (int i = 0; i <= row.ItemArray.Count(); i++)
                    {
                        // Column 6 equal to "1" gives "Email", and any other value gives "Fax";
                        // columns 8 and 9 give "Yes" only when their text equals "True".
                        if (i == 3) { xtype = row.ItemArray[6].ToString() == "1" ? "Email" : "Fax"; }
                        if (i == 5) { xstamp = row.ItemArray[8].ToString() == bool.TrueString ? "Yes" : "No"; }
                        if (i == 6) { xfstamp = row.ItemArray[9].ToString() == bool.TrueString ? "Yes" : "No"; }
                        if (i == 10) { row.SetField("xAddressTypeLabel", xtype); }
                        if (i == 11) { row.SetField("xIsRRSOnLabel", xstamp); }
                        if (i == 12) { row.SetField("xIsRRFOnLabel", xfstamp); }
                    }
                    row.EndEdit();
                }

                return dt;
            }


        }
        /// <summary>
        /// Creates or updates a domain address book from the save form and returns the stored id.
        /// </summary>
        public sealed class CommandHandler : IRequestHandler<RecordQuery, Record>
        {
            private readonly IAdminManager _adminManager;
            private readonly IObjRetrieval _objRetrieval;
            public CommandHandler(IAdminManager adminManager, IObjRetrieval objRetrieval)
            {
                _adminManager = adminManager;
                _objRetrieval = objRetrieval;
            }

            public async Task<Record> Handle(RecordQuery model, CancellationToken cancellationToken)
            {
                long userId = 0;
                // A missing or non-numeric UserId leaves userId at 0, and that value is used both
                // for the role lookup and as the entity's UserID.
                long.TryParse(model.UserId, out userId);

                var viewModel = new Record();
                var id = 0;

                try
                {
                    // Only a domain admin may change the visibility of a book that is already
                    // Global.
                    var isDomainAdmin = _objRetrieval.GetUser(userId).RoleID == (int?)FENNOLIN.Entity.Types.Role.DomainAdmin;

                    // int.Parse throws when an external book arrives without a numeric
                    // ConnectionType; internal books always get type 0.
                    int connType = model.IsAddrBookExt ? int.Parse(model.ConnectionType) : 0;

                    FENNOLIN.Entity.Dir.AddrBook entity = null;


                    if (!string.IsNullOrEmpty(model.Id))
                    {
                        id = int.Parse(model.Id);

                        // On update, the stored book is loaded first, so the fields this form
                        // leaves alone keep their saved values.
                        entity = _objRetrieval.GetDomainAddrBook(id);
                        entity.DomainID = model.DomainID.ConvertToInt64();
                        entity.AddrBookName = model.AddrBookName.ConvertToString();
                        entity.Desc = model.Desc.ConvertToString();
                        // A zero or missing visibility keeps the stored value. Example: for a
                        // stored Global book, a non-admin request for another visibility is
                        // ignored, while a domain admin's request is applied.
                        if (model.VisibilityID.ConvertToInt() != 0)
                        {  
                            if (entity.VisibilityID.Value != (int) FENNOLIN.Entity.Api.Visibility.Global || isDomainAdmin){
                                entity.VisibilityID = model.VisibilityID.ConvertToInt();
                            }
                            
                        }
                        entity.IsAddrBookExt = model.IsAddrBookExt.ToBoolean();
                        entity.ConnectionType = connType;
                        entity.UserID = userId;
                    }
                    else
                    {
                        // On create, the posted visibility is used as it is, including 0 when none
                        // was sent.
                        entity = new FENNOLIN.Entity.Dir.AddrBook
                        {
                            DomainID = model.DomainID.ConvertToInt64(),
                            AddrBookName = model.AddrBookName.ConvertToString(),                          
                            Desc = model.Desc.ConvertToString(),
                            VisibilityID = model.VisibilityID.ConvertToInt(),
                            IsAddrBookExt = model.IsAddrBookExt.ToBoolean(),
                            ConnectionType = connType,
                            UserID = userId
                        };
                    }

                    if (entity.IsAddrBookExt.Value)
                    {
                        if (entity.ConnectionType < (int)ConnectionTypeEnum.Exchange)
                        {
                            entity.ConnectionStringX = model.ConnectionString.ConvertToString().Trim(new char[] { '\n', '\r' });
                            entity.QueryExpression = model.QueryExpression.ConvertToString().Trim(new char[] { '\n', '\r' });
                        }
                        else
                        {
                            entity.ServerAddress = model.ServerAddress.ConvertToString();
                            entity.LoginDomain = model.LoginDomain.ConvertToString();
                            entity.LoginUserID = model.LoginUserID.ConvertToString();

                            // Unlike the test handler, the encrypted flag is used as posted, so an
                            // empty password still yields an empty string before the flag is
                            // checked.
                            entity.LoginPassword =
                                string.IsNullOrEmpty(model.LoginPassword) ? string.Empty : (model.LoginPasswordIsEncrypted.ToBool()) ?
                                FENNOLIN.Secure.InfoSecure.GARTEVIODecrypt(model.LoginPassword, AddressBooks.ControlKey) :
                                model.LoginPassword;

                            entity.PublicAddressBook = model.PublicAddressBook.ConvertToString();
                            entity.ConnectionStringX = string.Empty;
                            entity.QueryExpression = string.Empty;

                            // Form-based authentication is stored only for the Exchange type.
                            if (entity.ConnectionType == (int?)ConnectionTypeEnum.Exchange)
                                entity.FBAEnabled = model.FormBasedAuthExch2003.ToBoolean();

                            // Client and tenant ids are stored only for the Google type; for other
                            // server-based types, an updated book keeps its loaded values.
                            if (entity.ConnectionType == (int?)ConnectionTypeEnum.Google)
                            {
                                entity.ClientID = model.ClientID.ConvertToString();
                                entity.TenantID = model.TenantID.ConvertToString();
                            }
                        }
                    }
                    else
                    {
                        entity.ConnectionStringX = string.Empty;
                        entity.QueryExpression = string.Empty;
                    }

                    // Setting the id on the entity tells SaveDomainAddrBook to update that book;
                    // without it a new book is saved.
                    if (!string.IsNullOrWhiteSpace(model.Id))
                        entity.AddrBookID = Convert.ToInt32(model.Id);

                    // The returned id is the only value sent back to the caller.
                    id = _adminManager.SaveDomainAddrBook(entity);
                    viewModel.AddressBookId = id;

                    return viewModel;
                }
                catch (Exception)
                {
                    throw;
                }
            }



        }

        /// <summary>
        /// Deletes a set of address books in one admin manager call.
        /// </summary>
        public sealed class DeleteCommandHandler : IRequestHandler<DeleteRecords>
        {
            private readonly IAdminManager _adminManager;
            public DeleteCommandHandler(IAdminManager adminManager)
            {
                _adminManager = adminManager;
            }

            public async Task Handle(DeleteRecords model, CancellationToken cancellationToken)
            {
                // An empty id array skips the call entirely.
                if (model.Ids.Any())
                {
                    _adminManager.DeleteDomainAddrBookList(model.Ids.ToList());
                }
            }

        }

        /// <summary>
        /// Reassigns address books to another domain, taking string ids from the form.
        /// </summary>
        public sealed class MoveToDomainCommandHandler : IRequestHandler<MoveToDomainRecords>
        {
            private readonly IAdminManager _adminMgr;

            public MoveToDomainCommandHandler(IAdminManager adminMgr)
            {
                _adminMgr = adminMgr;
            }

            public async Task Handle(MoveToDomainRecords model, CancellationToken cancellationToken) {

                if (model.Ids.Any())
                {
                    // Ids are converted to integers as a list, and DomainId to an int, before the
                    // single admin manager call.
                    _adminMgr.MoveDomainAddrBookList(model.Ids.ConvertToArrayInt().ToList(), model.DomainId.ConvertToInt());
                }
            }

        }
        
        #endregion
    }
}
