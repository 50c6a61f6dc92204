/*
 * Checks a create-user request and then creates the user through the SDK manager. The validator
 * applies field rules, and some of them call the identity collaborator asynchronously to look up
 * existing usernames and emails and to test passwords. The handler then fills empty optional
 * strings, parses role and preferred address type into enums, converts them to numeric codes and
 * passes everything, including the collaborator, to the manager's CreateUser. The outcome is read
 * back from the collaborator's Create property, so the manager call must come first. Every failure
 * is caught and returned as a response with status "error" rather than thrown.
 */
#region Using
using FluentValidation;
using FENNOLIN.BL.Dir;
using FENNOLIN.BP.IF;
using FENNOLIN.BP.Identity;
using FENNOLIN.Entity.Api;
using FENNOLIN.Entity.Sdk;
using FENNOLIN.Entity.Types;
using FENNOLIN;
using FENNOLIN.Log;
using WelsaRix.Web.Localization.Global;
using log4net;
using MediatR;
using Microsoft.AspNet.Identity;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
#endregion
namespace FENNOLIN.SL.API.Public
{
    using AddressType = FENNOLIN.Entity.Sdk.AddressType;
    using Visibility = FENNOLIN.Entity.Sdk.Visibility;

    /// <summary>
    /// Turns condition strings into ConditionType values. GetConditionType reports a bad value as
    /// null, while ValidateConditionType throws and treats an empty value as None.
    /// </summary>
    public static class HelperRouting
    {
        /// <summary>
        /// Returns null for null, empty or unknown input instead of throwing, because Enum.TryParse
        /// returns false for these. Matching ignores case.
        /// </summary>
        public static ConditionType? GetConditionType(string condition)
        {
            if (Enum.TryParse(condition, true, out ConditionType conType))
            {
                // Enum.TryParse also accepts numeric text such as "99" and yields that number even
                // when no member has it. IsDefined turns such values into null.
                if (Enum.IsDefined(typeof(ConditionType), conType))
                    return conType;
                else
                    return null;
            }
            else
                return null;
        }

        public static ConditionType ValidateConditionType(string condition)
        {
            if (string.IsNullOrEmpty(condition)) // optional, can be empty or null
                return ConditionType.None;

            // A non-empty value that is neither a member name nor a defined number throws error
            // 2004006 from both branches, so callers see one error for either case.
            if (!Enum.TryParse(condition, true, out ConditionType vtype))
                throw new GARTEVIOException(2004006, WelsaRix.Web.Localization.Global.GeneralError.GE2004006);
            else if (!Enum.IsDefined(typeof(ConditionType), vtype))
                throw new GARTEVIOException(2004006, WelsaRix.Web.Localization.Global.GeneralError.GE2004006);
            else
                return vtype;
        }
    }

    /// <summary>
    /// Each RuleFor is its own rule, so one request can collect several failures at once, for
    /// example an empty DomainName together with an unknown Role.
    /// </summary>
    public class CreateUserRequestModelValidator : AbstractValidator<CreateUserRequestModel>
    {
        #region Member Declaration
        /// <summary>
        /// Used only inside the async rules, and those run when a request is validated, not when
        /// the validator is built.
        /// </summary>
        private readonly IIdentityCollaborator _collaborator;
        #endregion

        #region Constructor
        public CreateUserRequestModelValidator(IIdentityCollaborator collaborator)
        {
            _collaborator = collaborator;

            RuleFor(m => m.DomainName)
                .NotEmpty().WithMessage("DomainName cannot be empty or null.");

            RuleFor(m => m.DisplayName)
            .NotEmpty().WithMessage("DisplayName cannot be null. Provide a value or empty string.");

            // FirstName and LastName accept an empty string, and only null fails. The handler
            // still maps a null to "" when it calls the manager.
            RuleFor(m => m.FirstName)
                .NotNull().WithMessage("FirstName cannot be null. Provide a value or empty string.");

            RuleFor(m => m.LastName)
                .NotNull().WithMessage("LastName cannot be null. Provide a value or empty string.");

            RuleFor(x => x.PreferAddressType)
            .Custom((list, context) =>
            {
                // The lambda ignores its value argument and reads the property from the root
                // request through the parent context.
                var rootObject = (CreateUserRequestModel)context.ParentContext.InstanceToValidate;
                var result = Helper.GetAddressType(rootObject.PreferAddressType);

                // The checks are chained with else, so at most one failure is added: blank first,
                // then an unrecognized name, then the seven listed types this endpoint rejects as
                // not supported. Any other recognized type passes.
                if (string.IsNullOrWhiteSpace(rootObject.PreferAddressType))
                    context.AddFailure(ErrorMessage.PropertyNameNotEmpty.Replace("{PropertyName}", context.PropertyName));
                else if (!result.HasValue)
                    context.AddFailure(ErrorMessage.PropertyNameInvalid.Replace("{PropertyName}", context.PropertyName));
                else if (((result == AddressType.MACSNum) ||
                            (result == AddressType.FDV) ||
                            (result == AddressType.JCL) ||
                            (result == AddressType.Line) ||
                            (result == AddressType.Voiceline) ||
                            (result == AddressType.Hardwarephone) ||
                            (result == AddressType.Private)))
                    context.AddFailure(ErrorMessage.PropertyNameNotSupported.Replace("{PropertyName}", context.PropertyName));
            });

            RuleFor(m => m.IsExternalAuth)
                .NotNull().WithMessage("IsExternalAuth cannot be null. Provide a boolean value.");

            // StopOnFirstFailure keeps IsAllowed from running on an empty username, so only the
            // empty-value message is reported.
            RuleFor(m => m.UserName).Cascade(CascadeMode.StopOnFirstFailure)
                    .NotEmpty().WithMessage("Username cannot be empty or null.")
                    .Must(UsernameValidation.IsAllowed).WithLocalizedMessage(typeof(ErrorMessage), "InvalidUsernameChars");
            // This is a separate rule so the collaborator lookup runs only for a non-empty name. A
            // name the collaborator reports as existing fails with the shared "taken" message.
            RuleFor(m => m.UserName)
                .MustAsync(async (p, ct) =>
                        {
                            return !(await _collaborator.IsUserExistAsync(p));
                        }).When(x => !string.IsNullOrEmpty(x.UserName)).WithLocalizedMessage(typeof(ErrorMessage), "UsernameOrEmailTaken");

            // Email has three rules: emptiness, format and a collaborator lookup. The last two are
            // skipped when Email is empty, so a missing email yields only one message.
            RuleFor(m => m.Email)
                .NotEmpty().WithMessage("Email cannot be empty or null.");
            RuleFor(m => m.Email)
                    .EmailAddress().When(x => !string.IsNullOrEmpty(x.Email));
            RuleFor(m => m.Email)
                .MustAsync(async (p, ct) =>
                        {
                            return await _collaborator.IsEmailExistAsync(p);
                        }).When(x => !string.IsNullOrEmpty(x.Email)).WithLocalizedMessage(typeof(ErrorMessage), "UsernameOrEmailTaken");

            RuleFor(m => m.Password)
                .NotEmpty().WithMessage("Password cannot be empty or null.");
            // This rule adds no character checks of its own. Whether a password passes depends
            // entirely on IsPasswordValidAsync, and the fixed message is shown whenever that
            // returns false.
            RuleFor(m => m.Password)
                .MustAsync(async (p, ct) =>
                        {
                            var result = !string.IsNullOrEmpty(p);
                            if (result)
                                result = await _collaborator.IsPasswordValidAsync(p);
                            return result;
                        }).When(x => !string.IsNullOrEmpty(x.Password)).WithMessage("Invalid or missing password. Minimum 6 characters, at least 1 upper case, 1 lower case, 1 number and 1 special characters.");

            RuleFor(x => x.Role)
            .Custom((list, context) =>
            {
                var rootObject = (CreateUserRequestModel)context.ParentContext.InstanceToValidate;
                var result = Helper.GetRole(rootObject.Role);

                // Follows the same pattern as the address-type rule: blank fails as empty, an
                // unrecognized name as invalid, and any role Helper.GetRole recognizes passes.
                if (string.IsNullOrWhiteSpace(rootObject.Role))
                    context.AddFailure(ErrorMessage.PropertyNameNotEmpty.Replace("{PropertyName}", context.PropertyName));
                else if (!result.HasValue)
                    context.AddFailure(ErrorMessage.PropertyNameInvalid.Replace("{PropertyName}", context.PropertyName));
            });

        }
        #endregion
    }

    /// <summary>
    /// MediatR handler for CreateUserRequestModel. It returns a response model on every path and
    /// sets Data only when the user was created.
    /// </summary>
    public sealed class CreateUser : IRequestHandler<CreateUserRequestModel, ResponseModel<CreateUserResponseModel?>>
    {
        #region Private Member Declaration
        private static readonly ILog _log = LogManager.GetLogger(typeof(CreateUser));
        private readonly ISDKManager _manager;
        /// <summary>
        /// The same instance is passed into the manager's CreateUser and read afterwards through
        /// Create, so it carries both the identity operations and this request's result.
        /// </summary>
        private readonly IIdentityCollaborator _collaborator;
        #endregion

        #region Constructor
        public CreateUser(ISDKManager manager, IIdentityCollaborator collaborator)
        {
            _manager = manager;
            _collaborator = collaborator;
        }
        #endregion

        #region Implementation
        /// <summary>
        /// Nothing in the body is awaited, so the method runs synchronously and returns an already
        /// completed task. Every exception raised inside the try becomes an error response.
        /// </summary>
        public async Task<ResponseModel<CreateUserResponseModel?>>
                Handle(CreateUserRequestModel request, CancellationToken cancellationToken)
        {
            // Created before the try so both catch blocks fill in the same object that is returned
            // at the end.
            var vResponse = new ResponseModel<CreateUserResponseModel?>();
            try
            {
                _log.DebugFormat("AuthenticatedUID: {0}", _manager.AuthenticatedUID);

                // Null or empty values in these four optional fields become empty strings, so the
                // manager never receives null for them. Email, Fax, RawFax, NOR and NOS are passed
                // on unchanged.
                if (string.IsNullOrEmpty(request.Desc))
                    request.Desc = string.Empty;
                if (string.IsNullOrEmpty(request.CompanyName))
                    request.CompanyName = string.Empty;
                if (string.IsNullOrEmpty(request.CallerID))
                    request.CallerID = string.Empty;
                if (string.IsNullOrEmpty(request.CSID))
                    request.CSID = string.Empty;

                // The validator has already checked these values. These calls re-parse them into
                // enums and can throw GARTEVIOException, which the first catch turns into an error
                // message.
                var sdkType = Helper.ValidateAddressType(request.PreferAddressType);
                var role = Helper.ValidateRole(request.Role);

                // Role maps to the numeric level the manager expects: SystemAdmin→3, DomainAdmin→2,
                // StandardUser→1, anything else→4. Preferred address type maps as Phone→2, Email→1,
                // anything else→9. The middle name is always passed as empty.
                _manager.CreateUser(request.DomainName, 
                                    request.UserName,
                                    request.Password, 
                                    role == Role.SystemAdmin ? 3 : (role == Role.DomainAdmin ? 2 : (role == Role.StandardUser ? 1 : 4)),
                                    request.IsExternalAuth,
                                    request.IsActive,
                                    request.DisplayName,
                                    request.FirstName ?? "",
                                    "", // Midddle Name
                                    request.LastName ?? "",
                                    request.CompanyName ?? "",
                                    sdkType == AddressType.Phone ? 2 : (sdkType == AddressType.Email ? 1 : 9),
                                    request.Email,
                                    request.Fax,
                                    request.RawFax,
                                    request.NOR,
                                    request.NOS,
                                    request.Desc ?? "",
                                    request.CallerID,
                                    request.CSID,
                                    _collaborator,
                                    request.UserLoginInfo,
                                    request.SentEmailConfirmation);

                // The manager reports its outcome through the collaborator rather than a return
                // value. On failure, the first error text becomes an exception message that the
                // general catch below returns. If Errors is empty, FirstOrDefault gives null and
                // the exception carries .NET's default message instead.
                if (_collaborator.Create.IsSuccess)
                {
                    vResponse.Status = "success";
                    // The collaborator's Create.Result is returned as the new user's id.
                    vResponse.Data = new CreateUserResponseModel
                    {
                        UserId = _collaborator.Create.Result
                    };
                    vResponse.Message = "User created.";
                }
                else
                    throw new System.Exception(_collaborator.Create.Errors.FirstOrDefault());
            }
            catch (FENNOLIN.GARTEVIOException exp)
            {
                _log.ErrorFormat("Error: {0}", exp);
                // Logged under DirCore, whereas SearchInboundRoute logs the same kind of failure
                // under API.
                LoggerManager.LogError(exp, ErrorGroup.DirCore, ErrorLevel.Second);
                vResponse.Status = "error";

                // Known error codes become fixed uppercase tokens. For example, codes 1001001 and
                // 5000001 both give "INVALID_USER". Any other code, such as 2004006 from the
                // parsing helpers, falls back to the exception's Description.
                switch (exp.ErrorCode)
                {
                    case 1001001:
                    case 5000001:
                        vResponse.Message = "INVALID_USER";
                        break;
                    case 2000002:
                        vResponse.Message = "NON_ADMIN_ROLE";
                        break;
                    case 2012006:
                        vResponse.Message = "INVALID_DOMAIN";
                        break;
                    case 5000002:
                        vResponse.Message = "INVALID_ADMIN";
                        break;
                    case 5000003:
                        vResponse.Message = "ADMIN_NOT_ALLOW";
                        break;
                    case 5000005:
                        vResponse.Message = "INVALID_DOMAIN_NAME";
                        break;
                    case 9000002:
                        vResponse.Message = "USER_NOT_FOUND";
                        break;
                    default:
                        vResponse.Message = exp.Description;
                        break;
                }
            }
            catch (System.Exception exp)
            {
                // Catches everything else, including the exception thrown when the collaborator
                // reports a failed create, and returns the raw exception message.
                _log.ErrorFormat("Error: {0}", exp);
                LoggerManager.LogError(exp, ErrorGroup.DirCore, ErrorLevel.Second);
                vResponse.Status = "error";
                vResponse.Message = exp.Message;
            }
            return vResponse;
        }
        #endregion
    }
}
