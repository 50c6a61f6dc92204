/*
 * Returns the bytes of a message in a requested file format. The validator requires a MessageID
 * and a DownloadType that HelperMessage can map to a known type. The handler parses the type
 * again, checks the caller's download preference, transforms the id, and then asks the SDK manager
 * for the content. On success only Data is filled. On any failure Status is "error" and Message
 * holds a code, the exception's description or its plain message.
 */
using FluentValidation;
using FluentValidation.Results;
using FENNOLIN.BP;
using FENNOLIN.BP.IF;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.Entity;
using FENNOLIN.Entity.Api;
using FENNOLIN;
using FENNOLIN.Log;
using FENNOLIN.SL.Context;
using log4net;
using MediatR;
using System;
using System.Security;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.API.Public
{
    public class DownloadMessageValidator : AbstractValidator<PubDownloadMessageRequestModel>
    {
        public DownloadMessageValidator()
        {
            RuleFor(x => x.MessageID).NotEmpty();

            // The custom rule reads DownloadType from the whole model rather than from the value
            // passed in, and it reports at most one failure. A blank value gives the not-empty
            // text; otherwise an unrecognised value gives the invalid text.
            RuleFor(x => x.DownloadType).Custom((list, context) =>
            {
                PubDownloadMessageRequestModel model = context.ParentContext.InstanceToValidate as PubDownloadMessageRequestModel;
                var dt = HelperMessage.GetDownloadFileType(model.DownloadType);
                if (string.IsNullOrWhiteSpace(model.DownloadType))
                {
                    // The localized template holds a {PropertyName} placeholder, which is filled
                    // with the rule's property name by plain string replacement.
                    context.AddFailure(WelsaRix.Web.Localization.Global.ErrorMessage.PropertyNameNotEmpty.Replace("{PropertyName}", context.PropertyName));
                    return;
                }
                // GetDownloadFileType returns a nullable result, and having no value means the
                // string names no known type.
                if (!dt.HasValue)
                {
                    context.AddFailure(WelsaRix.Web.Localization.Global.ErrorMessage.PropertyNameInvalid.Replace("{PropertyName}", context.PropertyName));
                    return;
                }
            });
        }
    }

    public sealed class DownloadMessage : IRequestHandler<PubDownloadMessageRequestModel, ResponseModel<byte[]>>
    {
        private readonly BP.IF.ISDKManager _manager;
        private readonly IMessageIdTransformer _transformer;
        public readonly IObjRetrieval _objRetrieval;

        public DownloadMessage(
            BP.IF.ISDKManager manager,
            IMessageIdTransformer transformer, 
            IObjRetrieval objRetrieval)
        {
            _manager = manager;
            _transformer = transformer;
            _objRetrieval = objRetrieval;
        }

        public async Task<ResponseModel<byte[]>> Handle(PubDownloadMessageRequestModel request, CancellationToken cancellationToken)
        {
            ResponseModel<byte[]> response = new ResponseModel<byte[]>();

            try
            {
                _log.DebugFormat("AuthenticatedUID: {0}", _manager.AuthenticatedUID);

                // The string is converted again here because the validator does not store its
                // parsed value. The ToString() form of this result is what the manager receives.
                DownloadFileType downloadType = HelperMessage.ValidateDownloadFileType(request.DownloadType);

                // Both arguments are 0. If the preference forbids downloads, a plain Exception is
                // thrown, and the general catch puts the localized no-permission text into
                // Message. This check runs before any id lookup.
                if (!_objRetrieval.GetUserPreference(0, 0).AllowDownload)
                {
                    throw new System.Exception(WelsaRix.Web.Localization.Global.Common.NoPermissionSave);
                }

                var messageId = await _transformer.Transform(request.MessageID);
                if (messageId != 0)
                {
                    // The id and the type name are passed along with the request's delivery
                    // number, start page, excluded pages and owner id. The second argument is the
                    // constant true.
                    byte[] result = _manager.DownloadMessage(messageId,
                                                             true,
                                                             request.DeliveryNum,
                                                             downloadType.ToString(),
                                                             request.StartPageIndex,
                                                             request.ExcludePageList,
                                                             request.MsgOwnerID);
                    response.Data = result;
                }
                else
                {
                    string result = "INVALID_MESSAGE_ID";
                    response.Status = "error";
                    response.Message = result;
                }
            }
            catch (GARTEVIOException fx)
            {
                _log.ErrorFormat("Error: {0}", fx);
                LoggerManager.LogError(fx, ErrorGroup.VoximalApi, ErrorLevel.High);
                response.Status = "error";

                switch (fx.ErrorCode)
                {
                    #region Comman Error Code
                    case ExceptionCode.InvalidUser:
                    case ExceptionCode.InvalidAccount:
                        response.Message = "INVALID_USER";
                        break;

                    case ExceptionCode.NonAdminRole:
                        response.Message = "NON_ADMIN_ROLE";
                        break;
                    case ExceptionCode.InvalidAdminAcc:
                        response.Message = "INVALID_ADMIN";
                        break;
                    case ExceptionCode.InvalidDomain:
                        response.Message = "INVALID_DOMAIN";
                        break;
                    #endregion
                    #region Fax Message Code
                    case ExceptionCode.NotMessageOwner:
                        response.Message = "NOT_MESSAGE_OWNER";
                        break;
                    case ExceptionCode.MessageNotFound:
                        response.Message = "MESSAGE_NOT_FOUND";
                        break;
                    case ExceptionCode.FolderNotFound:
                        response.Message = "FOLDER_NOT_FOUND";
                        break;
                    case ExceptionCode.MessageInProcess:
                        response.Message = "MESSAGE_IN_PROCESS";
                        break;
                    #endregion
                    // Unlisted codes return the exception's own Description instead of a fixed
                    // code, unlike the cancel and delete handlers.
                    default:
                        response.Message = fx.Description;
                        break;
                }
            }
            catch (System.Exception ex)
            {
                // This catch follows the GARTEVIOException catch, as C# requires. The raw
                // exception Message is returned here, including the permission text thrown above.
                _log.ErrorFormat("Error: {0}", ex);
                LoggerManager.LogError(ex, ErrorGroup.VoximalApi, ErrorLevel.High);
                response.Status = "error";
                response.Message = ex.Message;
            }
            return response;
        }

        private static readonly ILog _log = LogManager.GetLogger(typeof(DownloadMessage));
    }
}
