/*
 * Defines the MediatR requests and handlers for domain address books: saving an address book,
 * testing or reading its external source, deleting address books and moving them to another
 * domain. The save and test handlers both turn string form fields into an AddrBook. IsAddrBookExt
 * and ConnectionType decide which connection fields are filled: types below 3 use a connection
 * string and query, while 3 and above use server and login fields. In the second case the password
 * is decrypted with ControlKey when it is flagged as encrypted. The delete and move handlers pass
 * id lists to the managers only when the list is not empty.
 */
using FENNOLIN.BP;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.Entity;
using FENNOLIN.Entity.Dir;
using FENNOLIN.SL.Extension;
using FENNOLIN.Secure;
using MediatR;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.Admin.DomainManagement
{
    public sealed class AddressBooksUser
    {
        #region Public Members

        /// <summary>
        /// Key of the login password sent to the page and posted back encrypted (DomainAddressBook
        /// encrypts it): appSettings addrbook:ControlKey, else the built-in value.
        /// </summary>
        public static readonly string ControlKey = System.Configuration.ConfigurationManager.AppSettings["addrbook:ControlKey"] ?? "b9201412-342d-4a59-8f95-cd529c95921d";

        #endregion

        #region Requests

        /// <summary>
        /// Response of the save handler, holding the address book id it reports.
        /// </summary>
        public class Record : IRequest
        {
            #region Public Properties

            public int AddressBookId { get; set; }
            #endregion
        }

        /// <summary>
        /// Form fields for saving an address book, sent mostly as strings and converted by
        /// CommandHandler.
        /// </summary>
        public class RecordQuery : IRequest<Record>
        {
            #region Public Properties

            public string Id { get; set; }

            public string DomainID { get; set; }

            public string AddrBookName { get; set; }

            public string AddressBookType { get; set; }

            /// <summary>
            /// Parsed with int.Parse only when IsAddrBookExt is true, so non-numeric text then
            /// throws FormatException; otherwise the connection type is 0.
            /// </summary>
            public string ConnectionType { get; set; }

            public string VisibilityID { get; set; }

            public string Desc { get; set; }

            public string ConnectionString { get; set; }

            public string QueryExpression { get; set; }

            public string ServerAddress { get; set; }

            public string LoginDomain { get; set; }

            public string LoginUserID { get; set; }

            /// <summary>
            /// When LoginPasswordIsEncrypted is true and the value is non-empty, the save handler
            /// decrypts it with ControlKey before storing it.
            /// </summary>
            public string LoginPassword { get; set; }

            public bool LoginPasswordIsEncrypted { get; set; }

            public bool FormBasedAuthExch2003 { get; set; }

            public bool IsAddrBookExt { get; set; }

            /// <summary>
            /// Parsed with long.TryParse, so null or non-numeric text becomes user id 0.
            /// </summary>
            public string UserId { get; set; }
			public string PublicAddressBook { get; set; }
			#endregion
		}

		/// <summary>
		/// Result of a connection test or a source read. result and ErrMsg come from the test.
		/// JsonArryExternalSource is the JSON of the rows read, or of an empty table after a test.
		/// </summary>
		public class TestReadModel : IRequest
        {
          

            public bool result { get; set; }
            public string ErrMsg { get; set; }

            public string JsonArryExternalSource { get; set; }


        }

        public class DeleteRecords : IRequest
        {
            #region Public Properties

            public long[] Ids { get; set; }
            #endregion
        }

		public class MoveToDomainRecords : IRequest
		{
			#region Public Properties

			public string[] Ids { get; set; }
			public string DomainId { get; set; }
			#endregion
		}

		/// <summary>
		/// Fields for testing or reading an external source. Action 12 selects the connection test;
		/// any other value reads rows using UserName and Filter.
		/// </summary>
		public class TestReadQuery : IRequest<TestReadModel>
        {
			#region Public Properties
			public string DomainID { get; set; }

			public string Desc { get; set; }
            public string VisibilityID { get; set; }

            public string ConnectionType { get; set; }
			public string AddrBookName{get ; set;}
			public string ConnectionString{get ; set;}
			public string QueryExpression{get ; set;}
			public string ServerAddress{get ; set;}
			public string LoginDomain{get ; set;}
			public string LoginUserID{get ; set;}
			public string LoginPassword{get ; set;}
            public bool LoginPasswordIsEncrypted { get; set; }
            public string PublicAddressBook{get ; set;}
			public bool FormBasedAuthExch2003{get ; set;}
			/// <summary>
			/// A string here, unlike in RecordQuery, and converted with ToBoolean by the handler.
			/// </summary>
			public string IsAddrBookExt{get ; set;}
			public string UserName{get ; set;}
			public string Filter{get ; set;}
			public string Action{get ; set;}


			#endregion
		}
        #endregion

        #region Read Handlers

        public sealed class TestReadQueryHandler : IRequestHandler<TestReadQuery, TestReadModel>
        {
			#region Private Members

			private readonly IUserManager _userManager;
			private string description;
			private int visibilityId;
			private int connectionType;

            

            #endregion

            #region Public Constructors

            public TestReadQueryHandler(IUserManager userManager)
			{
				_userManager = userManager;
			}


			#endregion

			/// <summary>
			/// Builds the AddrBook the same way as CommandHandler. It then either tests the
			/// connection or reads rows and adds display labels, returning both outcomes in one
			/// model.
			/// </summary>
			public async Task<TestReadModel> Handle(TestReadQuery request, CancellationToken cancellationToken)
			{
				
                // Null UserName and Filter become empty so the Trim calls before ReadExtSource
                // cannot throw.
                request.UserName= request.UserName !=null? request.UserName:string.Empty;
                request.Filter = request.Filter != null ? request.Filter : string.Empty;
                try
				{
					// Each of these three fields is assigned only when its input is non-empty;
					// otherwise the handler field's current value goes into the record.
					if (!string.IsNullOrEmpty(request.Desc))
					{
						description = (request.Desc);
					}
					if (!string.IsNullOrEmpty(request.VisibilityID))
					{
						visibilityId = (request.VisibilityID).ConvertToInt(); 
					}
					if (!string.IsNullOrEmpty(request.ConnectionType))
					{
						connectionType = (request.ConnectionType).ConvertToInt(); 
					}
					
					AddrBook record = new AddrBook()
					{
						DomainID = request.DomainID.ConvertToLong(),
						AddrBookName = request.AddrBookName.ConvertToString(),
						Desc = description,
						VisibilityID = visibilityId,
						IsAddrBookExt = request.IsAddrBookExt.ToBoolean(),
						ConnectionType = connectionType
					};

					// Example: "SELECT 1\r\n" is trimmed of '\n' and then of '\r', leaving "SELECT
					// 1". The trims only remove characters at the ends, and "x\n\r" ends as "x\n"
					// because '\n' is trimmed first.
					if ((bool)record.IsAddrBookExt)
						if (record.ConnectionType.Value < 3)
						{
							record.ConnectionStringX = request.ConnectionString.ConvertToString().Trim('\n').Trim('\r');
							record.QueryExpression = request.QueryExpression.ConvertToString().Trim('\n').Trim('\r');
						}

						else
						{
							record.ServerAddress = request.ServerAddress.ConvertToString();
							record.LoginDomain = request.LoginDomain.ConvertToString();
							record.LoginUserID = request.LoginUserID.ConvertToString();
                            // An empty password clears the encrypted flag, so decryption below
                            // runs only on a non-empty value flagged as encrypted.
                            request.LoginPasswordIsEncrypted = !string.IsNullOrEmpty(request.LoginPassword) && request.LoginPasswordIsEncrypted == true;

                            record.LoginPassword = string.IsNullOrEmpty(request.LoginPassword) ? string.Empty : request.LoginPasswordIsEncrypted.ToBool() ? InfoSecure.GARTEVIODecrypt(request.LoginPassword, ControlKey) : request.LoginPassword;
							record.PublicAddressBook = request.PublicAddressBook.ConvertToString();
							record.ConnectionStringX = string.Empty;
							record.QueryExpression = string.Empty;
							// The form-based-auth flag is only set for connection type 3.
							if (record.ConnectionType == 3) record.FBAEnabled = request.FormBasedAuthExch2003;

						}
					else
					{
						record.ConnectionStringX = string.Empty;
						record.QueryExpression = string.Empty;
					}


					bool isRegistered = false;

                    string message = string.Empty;
                    DataTable dtExternalSource = new DataTable();
                    // Action 12 runs TestExtConnection, which supplies result and ErrMsg. Any
                    // other action leaves result false and ErrMsg empty and reads rows instead.
                    if (request.Action.ConvertToInt() == 12)
                    {
                        isRegistered = _userManager.TestExtConnection(record, out message);
                    }
                    else
                    {
                        dtExternalSource = _userManager.ReadExtSource(record, request.UserName.Trim(), request.Filter.Trim());
                        // Adds the label columns to the rows just read before they are serialized.
                        dtExternalSource = ProcessDataTable(ref dtExternalSource);
                    }

					return new TestReadModel()
					{
						result = isRegistered,
						JsonArryExternalSource = dtExternalSource.ToJsonString(),
                        ErrMsg = message,
                    };

                }
                catch (Exception ex)
				{
					// A bare throw rethrows the exception with its stack trace intact.
					throw;
				}
			}


            /// <summary>
            /// Appends three string label columns and fills them per row from columns 6, 8 and 9.
            /// It mutates the table passed in and returns that same table. Example: values "1",
            /// "True" and "False" give "Email", "Yes" and "No". A DBNull value gives "" and so
            /// "Fax" or "No".
            /// </summary>
            private DataTable ProcessDataTable(ref DataTable dt)
            {
                DataColumn AddressBookType = new DataColumn();
                AddressBookType.ColumnName = "xAddressTypeLabel";
                AddressBookType.DataType = typeof(String);

                DataColumn RecipientSearchOn = new DataColumn();
                RecipientSearchOn.ColumnName = "xIsRRSOnLabel";
                RecipientSearchOn.DataType = typeof(String);

                DataColumn RecipientFilterOn = new DataColumn();
                RecipientFilterOn.ColumnName = "xIsRRFOnLabel";
                RecipientFilterOn.DataType = typeof(String);

                dt.Columns.AddRange(new DataColumn[] { AddressBookType, RecipientSearchOn, RecipientFilterOn });

                foreach (DataRow dtRow in dt.Rows)
                {
                    string _AddressType = string.Empty;
                    string _IsRRSOn = string.Empty;
                    string _IsRRFOn = string.Empty;

                    // BeginEdit and EndEdit group the three SetField changes into one edit of the
                    // row.
                    dtRow.BeginEdit();


                    // The labels are computed at i = 3, 5 and 6 and written at i = 10, 11 and 12.
                    // The writes happen only when the loop reaches those indexes, which depends on
                    // the row's item count including the added columns.
                    for (int i = 0; i <= dtRow.ItemArray.Count(); i++)
                    {
                        if (i == 3) { _AddressType = (dtRow.ItemArray[6].ToString() == "1" ? "Email" : "Fax"); }
                        if (i == 5) { _IsRRSOn = (dtRow.ItemArray[8].ToString() == "True" ? "Yes" : "No"); }
                        if (i == 6) { _IsRRFOn = (dtRow.ItemArray[9].ToString() == "True" ? "Yes" : "No"); }

                        if (i == 10) { dtRow.SetField("xAddressTypeLabel", _AddressType); }
                        if (i == 11) { dtRow.SetField("xIsRRSOnLabel", _IsRRSOn); }
                        if (i == 12) { dtRow.SetField("xIsRRFOnLabel", _IsRRFOn); }
                    }
                    dtRow.EndEdit();
                }

                return dt;
            }


        }
        #endregion

        #region Handlers

        public sealed class CommandHandler :
			IRequestHandler<RecordQuery, Record>
		{
			#region Private Members

			private readonly IUserManager _userManager;

			#endregion

			#region Public Constructors

			public CommandHandler(IUserManager userManager)
			{
				_userManager = userManager;
			}
			#endregion

			#region IRequestHandler<RecordQuery,Record> Members

			/// <summary>
			/// Builds an AddrBook from the form and saves it with one EditDomainAddrBook call.
			/// </summary>
			public async Task<Record> Handle(RecordQuery model, CancellationToken cancellationToken)
			{
				long uid = 0;
				long.TryParse(model.UserId, out uid);
				var record = new Record();
				int id = 0;
				try
				{
					int connectiontype = model.IsAddrBookExt ? int.Parse(model.ConnectionType) : 0;
					AddrBook addrBook = new AddrBook()
					{
						DomainID = model.DomainID.ConvertToInt64(),
						AddrBookName = model.AddrBookName.ConvertToString(),
						Desc = model.Desc.ConvertToString(),
						VisibilityID = model.VisibilityID.ConvertToInt(),
						IsAddrBookExt = model.IsAddrBookExt.ToBoolean(),
						ConnectionType = connectiontype,
						UserID = uid
					};
					// Same branching as the test handler. Below type 3 the connection string and
					// query are kept; otherwise the server and login fields are kept and the
					// string fields are emptied.
					if ((bool)addrBook.IsAddrBookExt)
						if (addrBook.ConnectionType.Value < 3)
						{
							addrBook.ConnectionStringX = model.ConnectionString.ConvertToString().Trim('\n').Trim('\r');
							addrBook.QueryExpression = model.QueryExpression.ConvertToString().Trim('\n').Trim('\r');
						}

						else
						{
							addrBook.ServerAddress = model.ServerAddress.ConvertToString();
							addrBook.LoginDomain = model.LoginDomain.ConvertToString();
							addrBook.LoginUserID = model.LoginUserID.ConvertToString();
							// Decrypts with ControlKey only when the flag is true and the password
							// is non-empty; an empty password is stored as empty.
							addrBook.LoginPassword = string.IsNullOrEmpty(model.LoginPassword) ? string.Empty : model.LoginPasswordIsEncrypted.ToBool() ? InfoSecure.GARTEVIODecrypt(model.LoginPassword, ControlKey) : model.LoginPassword;
							addrBook.PublicAddressBook = model.PublicAddressBook.ConvertToString();
							addrBook.ConnectionStringX = string.Empty;
							addrBook.QueryExpression = string.Empty;
							if (connectiontype.ConvertToInt() == 3) addrBook.FBAEnabled = model.FormBasedAuthExch2003.ToBoolean();

						}

					else
					{
						addrBook.ConnectionStringX = string.Empty;
						addrBook.QueryExpression = string.Empty;
					}


					// A non-blank Id is converted with Convert.ToInt32, which throws on
					// non-numeric text. A blank Id leaves AddrBookID unset.
					if (!string.IsNullOrWhiteSpace(model.Id)) { addrBook.AddrBookID = Convert.ToInt32(model.Id); }

					_userManager.EditDomainAddrBook(addrBook);
					record.AddressBookId = id;
					return record;
				}

				catch (Exception ex)
				{
					
					throw;

				}

			}
			#endregion
		}
        public sealed class DeleteCommandHandler :
            IRequestHandler<DeleteRecords>
		{
			#region Private Members

			private readonly IUserManager _userManager;

            #endregion

            #region Public Constructors

            public DeleteCommandHandler(IUserManager userManager)
			{
				_userManager = userManager;
			}
            #endregion

         
			/// <summary>
			/// An empty Ids array skips the manager call. Otherwise the ids go to DeleteContactList
			/// as a list of longs.
			/// </summary>
			public async Task Handle(DeleteRecords model, CancellationToken cancellationToken)
			{
				if (model.Ids.Any())
				{
					_userManager.DeleteContactList(model.Ids.ToList());
				}
			}
		}

		public sealed class MoveToDomainCommandHandler :
	   IRequestHandler<MoveToDomainRecords>
		{
			#region Private Members

			private readonly IAdminManager _adminMgr;
			#endregion

			#region Public Constructors

			public MoveToDomainCommandHandler(IAdminManager adminMgr)
			{
				_adminMgr = adminMgr;
			}
			#endregion


			/// <summary>
			/// An empty Ids array skips the move. Otherwise the string ids and the domain id are
			/// converted to ints before MoveDomainAddrBookList is called.
			/// </summary>
			public async Task Handle(MoveToDomainRecords model, CancellationToken cancellationToken)
			{
				if (model.Ids.Any())
				{
					_adminMgr.MoveDomainAddrBookList(model.Ids.ConvertToArrayInt().ToList(), model.DomainId.ConvertToInt());
				}
			}
		}
		#endregion
	}
}
