using FluentValidation;
using FENNOLIN.BP.IF;
using FENNOLIN.BP.Identity;
using FENNOLIN.Entity;
using FENNOLIN.Entity.Api;
using FENNOLIN.Log;
using log4net;
using MediatR;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.API.Public
{
    /// <summary>
    /// Validator implementation for SentCustomEmailRequestModel.
    /// This class defines validation rules for SentCustomEmailRequestModel using FluentValidation.
    /// It ensures that Username and TemplateEmail are not empty and that UserId is not null.
    /// Additionally, it performs custom validation to ensure that the TemplateEmail is valid
    /// based on the predefined TemplateEmail enum values.
    /// If any validation rules fail, appropriate error messages are added to the context,
    /// and they can be accessed through the ValidationResult returned by FluentValidation.
    /// </summary>
    public class SentCustomEmailRequestModelValidator : AbstractValidator<SentCustomEmailRequestModel>
    {
        public SentCustomEmailRequestModelValidator()
        {
            RuleFor(x => x.Username).NotEmpty();
            RuleFor(x => x.TemplateEmail).NotEmpty();
            RuleFor(x => x.TemplateEmail)
               .Custom((list, context) =>
               {
                   SentCustomEmailRequestModel instance = (SentCustomEmailRequestModel)context.ParentContext.InstanceToValidate;
                   // The lookup runs before the empty check, so Helper.GetTemplateEmail must
                   // accept an empty or whitespace value without throwing.
                   TemplateEmail? templateEmail = Helper.GetTemplateEmail(instance.TemplateEmail);
                   // The empty check runs here as well as in the NotEmpty rule above, so an empty
                   // value can produce two failures for the same property.
                   if (string.IsNullOrWhiteSpace(instance.TemplateEmail))
                   {
                       // The localized message carries a "{PropertyName}" placeholder that is
                       // filled by plain string replacement with this rule's property name.
                       context.AddFailure(WelsaRix.Web.Localization.Global.ErrorMessage.PropertyNameNotEmpty.Replace("{PropertyName}", context.PropertyName));
                   }
                   else if (templateEmail == null)
                   {
                       context.AddFailure(WelsaRix.Web.Localization.Global.ErrorMessage.PropertyNameInvalid.Replace("{PropertyName}", context.PropertyName));
                   }
               });
            // Only null is rejected; any non-null user id passes validation and is left to the
            // collaborator to check.
            RuleFor(x => x.UserId).NotNull();
        }
    }

    /// <summary>
    /// Class for sending custom email using the SentCustomEmailRequestModel.
    /// This class handles the request and interacts with the ISDKManager and IIdentityCollaborator interfaces
    /// to send the custom email. It supports returning a ResponseModel based on the outcome of the request.
    /// </summary>
    public sealed class SentCustomEmail : IRequestHandler<SentCustomEmailRequestModel, ResponseModel<bool>>
    {
        /// <summary>
        /// The logger is named after the request model type, not the handler, so entries from this
        /// handler are filed under that name.
        /// </summary>
        private static readonly ILog _log = LogManager.GetLogger(typeof(SentCustomEmailRequestModel));

        private readonly ISDKManager _manager;
        private readonly IIdentityCollaborator _collaborator;

        public SentCustomEmail(
            ISDKManager manager,
            IIdentityCollaborator collaborator
            )
        {
            _manager = manager;
            _collaborator = collaborator;
        }

        /// <summary>
        /// Handles the sending of a Custom email using the SentCustomEmailRequestModel.
        /// This method processes the request and uses the ISDKManager and IIdentityCollaborator interfaces
        /// to send the custom email asynchronously. It returns a ResponseModel indicating the outcome
        /// of the request, such as success or failure, and any relevant messages or data.
        /// </summary>
        /// <param name="request">The SentCustomEmailRequestModel containing the custom email request.</param>
        /// <param name="cancellationToken">The cancellation token for the asynchronous operation.</param>
        /// <returns>A Task representing the asynchronous operation that returns a ResponseModel indicating the outcome of the request, with status and message.</returns>
        public async Task<ResponseModel<bool>> Handle(SentCustomEmailRequestModel request, CancellationToken cancellationToken)
        {
            ResponseModel<bool> response = new ResponseModel<bool>();
            try
            {
                _log.DebugFormat("AuthenticatedUID: {0}", _manager.AuthenticatedUID);

                // Validated again here because the handler can run without the validator; a value
                // that fails this check surfaces through one of the catch blocks below.
                TemplateEmail templateEmail = Helper.ValidateTemplateEmail(request.TemplateEmail);
                await _collaborator.SendCustomEmail(request.UserId, request.Username, templateEmail);

                response.Status = "success";
                response.Data = true;
                // The enum value's name becomes the message, so renaming a TemplateEmail member
                // changes what callers see.
                response.Message = $"{templateEmail} has been sent.";
            }
            catch (GARTEVIOException ex)
            {
                _log.ErrorFormat("Error: {0}", ex);

                LoggerManager.LogError(ex, ErrorGroup.ServiceLayer, ErrorLevel.API);

                response.Status = "error";
                // Known error codes map to the same short names as the confirmation email handler;
                // unmapped codes fall back to the exception's description. Keep both tables in
                // step.
                switch (ex.ErrorCode)
                {
                    case 1001001:
                    case 5000001:
                        response.Message = "INVALID_USER";
                        break;
                    case 2000002:
                        response.Message = "NON_ADMIN_ROLE";
                        break;
                    case 2012006:
                        response.Message = "INVALID_DOMAIN";
                        break;
                    case 5000002:
                        response.Message = "INVALID_ADMIN";
                        break;
                    case 5000003:
                        response.Message = "ADMIN_NOT_ALLOW";
                        break;
                    case 5000005:
                        response.Message = "INVALID_DOMAIN_NAME";
                        break;
                    case 9000002:
                        response.Message = "USER_NOT_FOUND";
                        break;
                    default:
                        response.Message = ex.Description;
                        break;
                }
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("Error: {0}", ex);

                LoggerManager.LogError(ex, ErrorGroup.ServiceLayer, ErrorLevel.API);

                response.Status = "error";
                response.Message = ex.Message;
            }

            return response;
        }
    }
}
