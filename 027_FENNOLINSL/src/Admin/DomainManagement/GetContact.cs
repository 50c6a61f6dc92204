/*
 * Loads one contact by ID and flattens it into a form model, with one group of fields per address
 * kind. Handle copies the contact's header fields and address list. It then walks each address
 * and, by its type ID, either runs the matching parser (email, telco, URL or file) on the
 * canonical address or stores the address trimmed. HTTP, FTP and file passwords are passed through
 * InfoSecure.GARTEVIOEncrypt with ControlKey, and each has a flag recording whether that call was
 * made.
 */
using FENNOLIN.BL.UT.Parser;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.Entity.Dir;
using FENNOLIN.SL.Context;
using MediatR;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.Admin.DomainManagement
{
    public sealed class GetContact
    {
        /// <summary>
        /// xAddressTypeID of a contact's addresses (numbers of FENNOLIN.Entity.Types.AddressType).
        /// </summary>
        private static class AddressType
        {
            /// <summary>
            /// Only these numbers have a case in Handle. An address of any other type is skipped by
            /// the switch and appears only in AddressList.
            /// </summary>
            public const int cEmail = 1, cFax = 2, cWebHTTP = 3, cWebFTP = 4, cFile = 5, cPrinter = 6,
                cMobile = 7, cRawFax = 9, cPhone = 10, cCoverSheetID = 12;
        }

        public GetContact()
        {

        }

        /// <summary>
        /// Form data for one contact: header fields copied as they are, plus flat fields each
        /// filled from an address of one type. Fields for a type the contact lacks stay null, and
        /// the three password flags stay false.
        /// </summary>
        public class Model
        {
            public string DisplayName { get; set; }
            public string FirstName { get; set; }
            public string MiddleName { get; set; }
            public string LastName { get; set; }
            public string CompName { get; set; }
            public string Desc { get; set; }
            public long AddrBookID { get; set; }
            public int? PreferAddressTypeID { get; set; }
            public int VisibilityID { get; set; }
            public bool? IsRRFOn { get; set; }
            public bool? IsRRSOn { get; set; }
            public List<ContactAddress> AddressList { get; set; }

            //    Email type address
            public string Email { get; set; } // = Email.Email
            public string EmailFormat { get; set; } // = Email.FileFormat

            //    Telco type addres
            public string FaxNumber { get; set; } // = Telco(cFax).DisplayAddr
            public string PhoneNumber { get; set; } // = Telco(cPhone).DisplayAddr
            public string MobileNumber { get; set; } // = Telco(cMobile).DisplayAddr

            //    URL type address
            public string HttpAddress { get; set; } // = Url(cWebHTTP).Address
            public string HttpAuthUsr { get; set; } // = Url(cWebHTTP).AuthUsr
            public string HttpAuthPwd { get; set; } // = Url(cWebHTTP).AuthPwd
            /// <summary>
            /// True exactly when HttpAuthPwd holds a GARTEVIOEncrypt result. It is false when the
            /// parsed password was null or empty, and HttpAuthPwd is then empty.
            /// </summary>
            public bool HttpAuthPwdIsEncrypted { get; set; } // = Url(cWebHTTP).AuthPwd (encrypted)
            public string HttpFileFormat { get; set; } // = Url(cWebHTTP).FileFormat
            public string FtpAddress { get; set; } // = Url(cWebFTP).Address
            public string FtpAuthUsr { get; set; } // = Url(cWebFTP).AuthUsr
            public string FtpAuthPwd { get; set; } // = Url(cWebFTP).AuthPwd
            public string FtpFileFormat { get; set; } // = Url(cWebFTP).FileFormat
            public bool FtpAuthPwdEncrypted { get; set; } // = Url(cWebFTP).AuthPwd (encrypted)

            //    File type address
            public string FileServer { get; set; } // = File(cFile).Server
            public string FilePath { get; set; } // = File(cFile).Path
            public string FileLoginName { get; set; } // = File(cFile).LoginName
            public string FilePassword { get; set; } // = File(cFile).Password
            public bool FilePasswordIsEncrypted { get; set; } // = File(cFile).Password (encrypted)
            public string FileFormat { get; set; } // = File(cFile).FileFormat

            //    Printer type address
            public string Printer { get; set; } // = cPrinter

            //    RawFax type address
            public string RawFax { get; set; } // = cRawFax

            //    CoverSheetID type address
            public string CSID { get; set; } // = cCoverSheetID
        }

        /// <summary>
        /// Id is the contact ID handed to IObjRetrieval.GetContact.
        /// </summary>
        public class Query : IRequest<Model>
        {
            public int Id { get; set; }
        }

        public sealed class FormContactQueryHandler : IRequestHandler<Query, Model>
        {
            private readonly IObjRetrieval _objRetrieval;
            private readonly IAuthUserContext _authUserContext;
            /// <summary>
            /// The key passed to each GARTEVIOEncrypt call in Handle, for HTTP, FTP and file
            /// passwords alike.
            /// </summary>
            public const string ControlKey = "CONTROL_KEY_PLACEHOLDER";

            public FormContactQueryHandler(IObjRetrieval objRetrieval,
                IAuthUserContext authUserContext)
            {
                _objRetrieval = objRetrieval;
                _authUserContext = authUserContext;
            }

            public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
            {

                try
                {
                    // The contact is read once. Its header fields and address list go straight
                    // into the model before any address is parsed.
                    Contact sourceEntity = _objRetrieval.GetContact(request.Id);
                    Model destEntity = new Model
                    {
                        DisplayName = sourceEntity.DisplayName,
                        FirstName = sourceEntity.FirstName,
                        MiddleName = sourceEntity.MiddleName,
                        LastName = sourceEntity.LastName,
                        CompName = sourceEntity.CompName,
                        Desc = sourceEntity.Desc,
                        AddrBookID = sourceEntity.AddrBookID,
                        PreferAddressTypeID = sourceEntity.PreferAddressTypeID,
                        VisibilityID = sourceEntity.VisibilityID,
                        IsRRFOn = sourceEntity.IsRRFOn,
                        IsRRSOn = sourceEntity.IsRRSOn,
                        AddressList = sourceEntity.AddressList
                    };
                    // Addresses are applied in list order, and each case overwrites its fields, so
                    // when a contact has two addresses of one type the later one wins. For
                    // example, two fax entries leave FaxNumber as the second entry's DisplayAddr.
                    foreach (var ca in sourceEntity.AddressList)
                    {
                        AddrParser addr;

                        switch (ca.AddressTypeID)
                        {
                            case AddressType.cEmail:
                                addr = new EmailParser(ca.CanonicalAddress);
                                destEntity.Email = ((EmailParser)addr).Email;
                                destEntity.EmailFormat = ((EmailParser)addr).FileFormat;
                                break;
                            // Fax, phone and mobile all go through TelcoParser and keep only its
                            // DisplayAddr, each in its own field.
                            case AddressType.cFax:
                                addr = new TelcoParser(ca.CanonicalAddress);
                                destEntity.FaxNumber = ((TelcoParser)addr).DisplayAddr;
                                break;
                            case AddressType.cPhone:
                                addr = new TelcoParser(ca.CanonicalAddress);
                                destEntity.PhoneNumber = ((TelcoParser)addr).DisplayAddr;
                                break;
                            case AddressType.cMobile:
                                addr = new TelcoParser(ca.CanonicalAddress);
                                destEntity.MobileNumber = ((TelcoParser)addr).DisplayAddr;
                                break;
                            case AddressType.cWebHTTP:
                                addr = new UrlParser(ca.CanonicalAddress);
                                destEntity.HttpAddress = ((UrlParser)addr).Address;
                                destEntity.HttpAuthUsr = ((UrlParser)addr).AuthUsr;
                                // A null or empty password gives an empty string and a false flag.
                                // Any other password is replaced by GARTEVIOEncrypt(password,
                                // ControlKey), so the model holds that result in place of the
                                // parsed HTTP password.
                                destEntity.HttpAuthPwd = (string.IsNullOrEmpty(((UrlParser)addr).AuthPwd)) ? string.Empty : FENNOLIN.Secure.InfoSecure.GARTEVIOEncrypt(((UrlParser)addr).AuthPwd, ControlKey);
                                destEntity.HttpAuthPwdIsEncrypted = !string.IsNullOrEmpty(((UrlParser)addr).AuthPwd);
                                destEntity.HttpFileFormat = ((UrlParser)addr).FileFormat;
                                break;
                            case AddressType.cWebFTP:
                                addr = new UrlParser(ca.CanonicalAddress);
                                destEntity.FtpAddress = ((UrlParser)addr).Address;
                                destEntity.FtpAuthUsr = ((UrlParser)addr).AuthUsr;
                                // Same rule as HTTP: empty gives an empty string and false,
                                // otherwise the GARTEVIOEncrypt result and true. The flag here is
                                // named FtpAuthPwdEncrypted, without "Is".
                                destEntity.FtpAuthPwd = (string.IsNullOrEmpty(((UrlParser)addr).AuthPwd)) ? string.Empty : FENNOLIN.Secure.InfoSecure.GARTEVIOEncrypt(((UrlParser)addr).AuthPwd, ControlKey);
                                destEntity.FtpAuthPwdEncrypted = !string.IsNullOrEmpty(((UrlParser)addr).AuthPwd);
                                destEntity.FtpFileFormat = ((UrlParser)addr).FileFormat;
                                break;
                            case AddressType.cFile:
                                // FileParser supplies server, path, login name, password and file
                                // format. The password follows the same empty-or-GARTEVIOEncrypt
                                // rule as the URL types.
                                addr = new FileParser(ca.CanonicalAddress);
                                destEntity.FileServer = ((FileParser)addr).Server;
                                destEntity.FilePath = ((FileParser)addr).Path;
                                destEntity.FileLoginName = ((FileParser)addr).LoginName;
                                destEntity.FilePassword = (string.IsNullOrEmpty(((FileParser)addr).Password)) ? string.Empty : FENNOLIN.Secure.InfoSecure.GARTEVIOEncrypt(((FileParser)addr).Password, ControlKey);
                                destEntity.FilePasswordIsEncrypted = !string.IsNullOrEmpty(((FileParser)addr).Password);

                                destEntity.FileFormat = ((FileParser)addr).FileFormat;
                                break;
                            case AddressType.cPrinter:
                                // Printer, raw fax and cover sheet ID addresses are not parsed;
                                // the canonical address is trimmed and stored as it is.
                                destEntity.Printer = ca.CanonicalAddress.ToString().Trim();
                                break;
                            case AddressType.cRawFax:
                                destEntity.RawFax = ca.CanonicalAddress.ToString().Trim();
                                break;
                            case AddressType.cCoverSheetID:
                                destEntity.CSID = ca.CanonicalAddress.ToString().Trim();
                                break;
                        }
                    }
                    return destEntity;
                }
                catch (Exception)
                {
                    throw;
                }
            }

            /// <summary>
            /// Returns the first address in the list whose AddressTypeID equals addrType, or the
            /// type's default when none matches, because that is what List.Find returns.
            /// </summary>
            private ContactAddress LookupAddrList(List<ContactAddress> list, int addrType)
            {
                return list.Find(ca => ca.AddressTypeID == addrType);
            }
        }
    }
}
