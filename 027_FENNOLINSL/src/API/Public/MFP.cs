/*
 * Serves MediatR requests that link a user to an MFP ID and that page through that user's MFP
 * address books and contacts, with a FluentValidation validator for each request model. The two
 * list handlers turn the caller's type filter into numeric codes and query ISDKManager. They copy
 * each returned dictionary row into an entity and take the total from the rows to build
 * pagination. Both list handlers catch every exception and return an error status with a short
 * code instead of throwing. The assignment handler has no catch and reports success whenever the
 * SDK call returns.
 */
using WelsaRix.Web.Localization;
using Global = WelsaRix.Web.Localization.Global;
using FluentValidation;
using GARTEVIO.ServiceAgent;
using FENNOLIN.BL.IF.Data;
using FENNOLIN.BL.UT;
using FENNOLIN.BP;
using FENNOLIN.BP.IF;
using FENNOLIN.BP.Identity;
using FENNOLIN.DL;
using FENNOLIN.DL.Lib;
using FENNOLIN.Entity;
using FENNOLIN;
using FENNOLIN;
using FENNOLIN.Log;
using FENNOLIN.SL.Context;
using MediatR;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.CSharp.RuntimeBinder;
using FENNOLIN.Entity.SDK;
using FENNOLIN.Entity.Api;

namespace FENNOLIN.SL.API.Public
{
    public class MFP
    {
        public MFP()
        {
        }

        #region Validator

        /// <summary>
        /// Rejects an assignment request unless both the MFP user ID and the username are
        /// non-empty.
        /// </summary>
        public class MoveUserValidator : AbstractValidator<AssignUserMFPRequestModel>
        {
            public MoveUserValidator()
            {
                RuleFor(x => x.MFPUserID).NotEmpty();
                RuleFor(x => x.Username).NotEmpty();
            }
        }

        #endregion

        /// <summary>
        /// Stores the MFP ID against the named user through ISDKManager. Nothing from that call is
        /// inspected, so the reply is always the fixed success text with Data "OK", and any
        /// exception the SDK raises propagates out of Handle.
        /// </summary>
        public sealed class MoveUser : IRequestHandler<AssignUserMFPRequestModel, ResponseModel<string>>
        {
            private static readonly log4net.ILog _log = log4net.LogManager.GetLogger(typeof(MoveUser));

            #region Fields
            private readonly ISDKManager _manager;
            #endregion
            #region Constructor
            public MoveUser(ISDKManager manager)
            {
                _manager = manager;
            }
            #endregion

            public async Task<ResponseModel<string>> Handle(AssignUserMFPRequestModel request, CancellationToken cancellationToken)
            {
                var outbox = new ResponseModel<string>();
                var user = "OK";

                _log.DebugFormat("AuthenticatedUID: {0}", _manager.AuthenticatedUID);

                _manager.SetUserMFPSyncID(request.Username, request.MFPUserID);

                outbox.Status = "success";
                outbox.Data = user;
                outbox.Message = "Assign MFP ID to user successfully.";

                return outbox;
            }

        }

        #region Validator

        /// <summary>
        /// Checks a list of address book type names separated by spaces, commas, dots, dashes,
        /// newlines, tabs or "||". An empty or whitespace value yields one not-empty failure. Each
        /// token that MFPHelper.GetAddressBookType cannot resolve adds its own invalid failure, so
        /// two bad tokens give two identical messages.
        /// </summary>
        public class MfpAddressBookValidator : AbstractValidator<MfpAddressBookRequestModel>
        {
            public MfpAddressBookValidator()
            {
                RuleFor(x => x.AddressBookType).Custom((list, context) =>
                {
                    var model = (MfpAddressBookRequestModel)context.ParentContext.InstanceToValidate;

                    if (string.IsNullOrWhiteSpace(model.AddressBookType))
                    {
                        context.AddFailure(Global.ErrorMessage.PropertyNameNotEmpty.Replace("{PropertyName}", context.PropertyName));
                    }
                    else
                    {
                        // These separators match the ones MfpAddressBookRequestHandler splits on,
                        // so the tokens checked here are the tokens converted there. A single "|"
                        // is not a separator, so "A|B" stays one token.
                        foreach (var item in model.AddressBookType.Split(new string[] { " ", ",", ".", "-", "\n", "||", "\t" }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            if (MFPHelper.GetAddressBookType(item) == null)
                            {
                                context.AddFailure(Global.ErrorMessage.PropertyNameInvalid.Replace("{PropertyName}", context.PropertyName));
                            }
                        }
                    }

                    return;
                });
            }
        }

        #endregion

        /// <summary>
        /// Returns one page of the user's MFP address books, filtered by type, with pagination
        /// derived from the total carried on the returned rows.
        /// </summary>
        public sealed class MfpAddressBookRequestHandler : IRequestHandler<MfpAddressBookRequestModel, ResponseModel<MfpAddressBookResponseModel?>>
        {
            private static readonly log4net.ILog _log = log4net.LogManager.GetLogger(typeof(MfpAddressBookRequestHandler));

            #region Fields
            private readonly ISDKManager _sdkManager;
            private readonly IIdentityCollaborator _identity;
            #endregion
            #region Constructor
            public MfpAddressBookRequestHandler(ISDKManager sdkManager, IIdentityCollaborator identity)
            {
                _sdkManager = sdkManager;
                _identity = identity;
            }
            #endregion
            #region IRequestHandler
            public async Task<ResponseModel<MfpAddressBookResponseModel?>> Handle(MfpAddressBookRequestModel request, CancellationToken cancellationToken)
            {
                var outbox = new ResponseModel<MfpAddressBookResponseModel?>();

                try
                {
                    // A missing Pagination is replaced by a default PubListRequest so the Page,
                    // MaxResult and Search reads below cannot hit null. The request object itself
                    // is changed.
                    request.Pagination = request.Pagination ?? new PubListRequest();

                    var addressTypes = "";
                    // Builds the SDK filter by appending each type's integer value followed by
                    // "||", and the trailing separator is kept: tokens mapping to 1 and 3 give
                    // "1||3||". A null AddressBookType makes Split throw, which ends in the
                    // INTERNAL_ERROR branch.
                    foreach (var item in request.AddressBookType.Split(new string[] { " ", ",", ".", "-", "\n", "||", "\t" }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        var addressBookType = MFPHelper.ValidateAddressBookType(item);
                        addressTypes += $"{(int)addressBookType}||";
                    }

                    int totalCount = 0;
                    // The result is enumerated as untyped rows. A row that is not an
                    // IDictionary<string, object> fails the cast in the loop and is reported as
                    // INTERNAL_ERROR.
                    var listData = _sdkManager.GetMfpAddressBooks(_identity, request.Username, addressTypes, request.Pagination.Page, request.Pagination.MaxResult, request.Pagination.Search);

                    var user = new List<MfpAddressBook>();
                    if (listData != null)
                    {
                        foreach (IDictionary<string, object> item in listData)
                        {
                            // Each row's xAddressBookType is passed back through
                            // ValidateAddressBookType and stored as the enum's text, so the
                            // response carries type names rather than stored codes. A non-numeric
                            // xAddrBookID makes Convert.ToInt32 throw into the generic catch.
                            user.Add(new MfpAddressBook
                            {
                                AddrBookName = Convert.ToString(item["xAddrBookName"]),
                                AddrBookID = Convert.ToInt32(item["xAddrBookID"]),
                                AddressBookType = MFPHelper.ValidateAddressBookType(Convert.ToString(item["xAddressBookType"])).ToString()
                            });

                            // Each row is expected to carry the overall count in xTotal. The first
                            // non-zero value is taken as the total, and it stays 0 when there are
                            // no rows.
                            if (totalCount == 0)
                            {
                                totalCount = Convert.ToInt32(item["xTotal"]);
                            }
                        }
                    }


                    // HasMorePage compares the total with the rows covered up to this page. With
                    // Total 45 and MaxResult 20, Page 2 covers 40, so more remain. Page 3 covers
                    // 60, so none do.
                    outbox.Data = new MfpAddressBookResponseModel()
                    {
                        Records = user,
                        Pagination = new PubPagination()
                        {
                            Total = totalCount,
                            HasMorePage = totalCount > (request.Pagination.Page * request.Pagination.MaxResult),
                            Page = request.Pagination.Page,
                            PerPage = request.Pagination.MaxResult,
                        }
                    };

                    // An empty page is still a success; only the message tells the caller there
                    // were no address books.
                    if (user != null && user.Count > 0)
                    {
                        outbox.Status = "success";
                        outbox.Message = "Get user address books successful.";
                    } else
                    {
                        outbox.Status = "success";
                        outbox.Message = "No record(s) in address book.";
                    }
                }
                catch (GARTEVIOException gartevioException)
                {
                    // SDK errors are logged to both log4net and LoggerManager. The switch then
                    // maps known error codes to fixed tokens, and any other code returns the
                    // exception's Description.
                    _log.ErrorFormat("Error: {0}", gartevioException);
                    LoggerManager.LogError(gartevioException, ErrorGroup.UserManagement, ErrorLevel.CriticalError);

                    outbox.Status = "error";
                    switch (gartevioException.ErrorCode)
                    {
                        case 1001001:
                        case 5000001:
                            outbox.Message = "INVALID_USER";
                            break;
                        case 2000002:
                            outbox.Message = "NON_ADMIN_ROLE";
                            break;
                        case 2012006:
                            outbox.Message = "INVALID_DOMAIN";
                            break;
                        case 5000002:
                            outbox.Message = "INVALID_ADMIN";
                            break;
                        case 5000003:
                            outbox.Message = "ADMIN_NOT_ALLOW";
                            break;
                        case 5000005:
                            outbox.Message = "INVALID_DOMAIN_NAME";
                            break;
                        case 9000002:
                            outbox.Message = "USER_NOT_FOUND";
                            break;
                        default:
                            outbox.Message = gartevioException.Description;
                            break;
                    }
                }
                catch (System.Exception exception)
                {
                    // Any other failure is logged only through LoggerManager, and the caller gets
                    // the fixed INTERNAL_ERROR token, so the exception text is not returned in the
                    // response.
                    LoggerManager.LogError(exception, ErrorGroup.AddressBook, ErrorLevel.CriticalError);

                    outbox.Status = "error";
                    var innerMsg = "INTERNAL_ERROR";
                    outbox.Message = innerMsg;
                }

                return outbox;
            }
            #endregion
        }


        #region Validator

        /// <summary>
        /// Accepts a null or empty AddressType, because the handler then applies its own default. A
        /// whitespace-only value splits into no tokens and also passes. Otherwise each separated
        /// token must resolve through MFPHelper.GetAddressType, with one failure per unresolved
        /// token.
        /// </summary>
        public class MfpContactValidator : AbstractValidator<MfpContactRequestModel>
        {
            public MfpContactValidator()
            {
                RuleFor(x => x.AddressType)
                    .Custom((list, context) =>
                    {
                        var model = (MfpContactRequestModel)context.ParentContext.InstanceToValidate;

                        if (!string.IsNullOrEmpty(model.AddressType))
                        {
                            foreach (var item in model.AddressType.Split(new string[] { " ", ",", ".", "-", "\n", "||", "\t" }, StringSplitOptions.RemoveEmptyEntries))
                            {
                                if (MFPHelper.GetAddressType(item) == null)
                                {
                                    context.AddFailure(Global.ErrorMessage.PropertyNameInvalid.Replace("{PropertyName}", context.PropertyName));
                                }
                            }
                        }

                        return;
                    });


            }
        }

        #endregion

        /// <summary>
        /// Returns one page of contacts from the user's given address book, filtered by address
        /// type, using the same row-copy and pagination steps as MfpAddressBookRequestHandler.
        /// </summary>
        public sealed class MfpContactRequestHandler : IRequestHandler<MfpContactRequestModel, ResponseModel<MfpContactResponseModel?>>
        {
            private static readonly log4net.ILog _log = log4net.LogManager.GetLogger(typeof(MfpContactRequestHandler));

            #region Fields
            private readonly ISDKManager _sdkManager;
            private readonly IAuthUserContext _authUserContext;
            private readonly IIdentityCollaborator _identity;
            #endregion
            #region Constructor
            public MfpContactRequestHandler(ISDKManager sdkManager, IAuthUserContext authUserContext, IIdentityCollaborator identity)
            {
                _sdkManager = sdkManager;
                _authUserContext = authUserContext;
                _identity = identity;
            }
            #endregion
            #region IRequestHandler
            public async Task<ResponseModel<MfpContactResponseModel?>> Handle(MfpContactRequestModel request, CancellationToken cancellationToken)
            {
                var outbox = new ResponseModel<MfpContactResponseModel?>();

                try
                {
                    request.Pagination = request.Pagination ?? new PubListRequest();

                    var addressTypes = "";
                    // No filter means the fixed set "1,2,9". The whitespace test here covers the
                    // empty and whitespace values that MfpContactValidator lets through.
                    if (string.IsNullOrWhiteSpace(request.AddressType))
                    {
                        addressTypes = "1,2,9";
                    } else
                    {
                        // Unlike the address book filter, these codes are joined with commas and
                        // the trailing comma is removed below. Tokens mapping to 1 and 2 give
                        // "1,2," and then "1,2". TrimEnd leaves the default unchanged.
                        foreach (var item in request.AddressType.Split(new string[] { " ", ",", ".", "-", "\n", "||", "\t" }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            var addressType = MFPHelper.ValidateAddressType(item);
                            addressTypes += $"{(int)addressType},";
                        }
                    }

                    addressTypes = addressTypes.TrimEnd(',');

                    int totalCount = 0;
                    var listData = _sdkManager.GetMfpContacts(_identity, request.Username, request.AddressBookID, addressTypes, request.Pagination.Page, request.Pagination.MaxResult, request.Pagination.Search);

                    var user = new List<MfpContact>();
                    if (listData != null)
                    {
                        foreach (IDictionary<string, object> item in listData)
                        {
                            // Contact fields are copied as strings. The type comes from
                            // xAddressTypeName without a check, unlike the address book handler,
                            // which revalidates each row's type.
                            user.Add(new MfpContact
                            {
                                ContactID = Convert.ToString(item["xContactID"]),
                                Address = Convert.ToString(item["xDisplayAddress"]),
                                CompanyName = Convert.ToString(item["xCompName"]),
                                DisplayName = Convert.ToString(item["xDisplayName"]),
                                AddressType = Convert.ToString(item["xAddressTypeName"]),
                                AddressBookName = Convert.ToString(item["xAddrBookName"]),
                            });

                            // Same rule as the address book handler: the first non-zero xTotal
                            // becomes the total.
                            if (totalCount == 0)
                            {
                                totalCount = Convert.ToInt32(item["xTotal"]);
                            }
                        }
                    }


                    // Pagination is computed as in MfpAddressBookRequestHandler: HasMorePage is
                    // true only when the total exceeds Page times MaxResult.
                    outbox.Data = new MfpContactResponseModel()
                    {
                        Records = user,
                        Pagination = new PubPagination()
                        {
                            Total = totalCount,
                            HasMorePage = totalCount > (request.Pagination.Page * request.Pagination.MaxResult),
                            Page = request.Pagination.Page,
                            PerPage = request.Pagination.MaxResult,
                        }
                    };

                    if (user != null && user.Count > 0)
                    {
                        outbox.Status = "success";
                        outbox.Message = "Get user contacts successful.";
                    }
                    else
                    {
                        outbox.Status = "success";
                        outbox.Message = "No user contact(s) in address book.";
                    }
                }
                catch (GARTEVIOException gartevioException)
                {
                    // Same logging and code-to-token mapping as the address book handler,
                    // including the ErrorGroup.UserManagement group. Unknown codes return the
                    // Description.
                    _log.ErrorFormat("Error: {0}", gartevioException);
                    LoggerManager.LogError(gartevioException, ErrorGroup.UserManagement, ErrorLevel.CriticalError);

                    outbox.Status = "error";
                    switch (gartevioException.ErrorCode)
                    {
                        case 1001001:
                        case 5000001:
                            outbox.Message = "INVALID_USER";
                            break;
                        case 2000002:
                            outbox.Message = "NON_ADMIN_ROLE";
                            break;
                        case 2012006:
                            outbox.Message = "INVALID_DOMAIN";
                            break;
                        case 5000002:
                            outbox.Message = "INVALID_ADMIN";
                            break;
                        case 5000003:
                            outbox.Message = "ADMIN_NOT_ALLOW";
                            break;
                        case 5000005:
                            outbox.Message = "INVALID_DOMAIN_NAME";
                            break;
                        case 9000002:
                            outbox.Message = "USER_NOT_FOUND";
                            break;
                        default:
                            outbox.Message = gartevioException.Description;
                            break;
                    }
                }
                catch (System.Exception exception)
                {
                    // Unexpected failures return the fixed INTERNAL_ERROR token without the
                    // exception text.
                    LoggerManager.LogError(exception, ErrorGroup.AddressBook, ErrorLevel.CriticalError);

                    outbox.Status = "error";
                    var innerMsg = "INTERNAL_ERROR";
                    outbox.Message = innerMsg;
                }

                return outbox;
            }
            #endregion
        }
    }
}
