/*
 * Removes one SMTP authentication setting for a domain and, if that setting's type is the domain's
 * current delivery method, asks the mediator to update the domain's SMTP config. Smtpc requests do
 * not remove a stored row. Instead they rewrite the domain's SMTP relay config entries to fixed
 * values through the admin manager. Other requests delete the matching SmtpAuthSettings row
 * through a context the handler opens and disposes itself. Errors inside the work are caught and
 * returned as the response message.
 */
using FENNOLIN.Migration;
using FENNOLIN.SL.Admin.DomainSettings.Smtp.Configs;
using MediatR;
using System;
using System.Data.Entity;
using System.Threading;
using System.Threading.Tasks;
using FENNOLIN.SL.Extension;
using FENNOLIN.BP;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.BP.IF.Retr;

namespace FENNOLIN.SL.Admin.DomainSettings.Smtp
{
    public sealed class DeleteSmtpAuthRequestHandler : IRequestHandler<DeleteSmtpAuthRequest, SmtpActionResponse>
    {
        private readonly IMediator _mediator;
        private readonly IObjRetrieval _objRetrieval;
        private readonly IAdminManager _adminManager;
        public DeleteSmtpAuthRequestHandler(IMediator mediator, IObjRetrieval objRetrieval, IAdminManager adminManager)
        {
            _mediator = mediator;
            _objRetrieval = objRetrieval;
            _adminManager = adminManager;
        }

        public async Task<SmtpActionResponse> Handle(DeleteSmtpAuthRequest request, CancellationToken cancellationToken)
        {
            var response = new SmtpActionResponse();

            // This check runs before the try block, so a null request throws to the caller instead
            // of being turned into a response message.
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            using (WelsaRixDbContext dbContext = new WelsaRixDbContext(AppExtensions.DbConnection.ConnectionString))
            {
                try
                {
                    // Stays null when nothing was removed, which makes the delivery-method step
                    // below do nothing.
                    string deletedType = null;
                    if (request.IsSmtpc)
                    {
                        var result = _objRetrieval.GetDomainConfigList(DomainConfigType.SMTPRelay, request.DomainId);
                        // Each relay entry is reset by its ConfigID. SSL becomes "1", the port
                        // "587" and default credentials "0".
                        foreach(var dc in result)
                        {
                            if(dc.ConfigID == "EMAIL.SEND.SSL.ON")
                            {
                                dc.ConfigValue = "1";
                            }
                            else if(dc.ConfigID == "EMAIL.SEND.PORT")
                            {
                                dc.ConfigValue = "587";
                            }
                            else if(dc.ConfigID == "EMAIL.SEND.DEFAULT.CREDENTIAL.ON")
                            {
                                dc.ConfigValue = "0";
                            }
                            else if(dc.ConfigID != "EMAIL.SEND.DELIVERY.METHOD")
                            {
                                dc.ConfigValue = "";
                            }
                        }
                        // The whole modified list is saved in one call, and the type recorded is
                        // the fixed "smtpc".
                        _adminManager.SaveSetting(DomainConfigType.SMTPRelay, result);
                        deletedType = "smtpc";
                        response.Message = "Successfuly removed";
                        response.IsSuccess = true;
                    }
                    else
                    {
                        // Both the setting id and the domain id must match. If no row matches, the
                        // response and deletedType stay unset.
                        var entity = await dbContext.SmtpAuthSettings.FirstOrDefaultAsync(x => x.Id == request.SettingId && x.DomainId == request.DomainId);
                        if (entity != null)
                        {
                            dbContext.SmtpAuthSettings.Remove(entity);
                            await dbContext.SaveChangesAsync();
                            deletedType = entity.Type;
                            response.Message = "Successfuly removed";
                            response.IsSuccess = true;
                        }
                    }

                    // The domain's delivery method is cleared only when it is the method just removed.
                    var deliveryMethod = _objRetrieval.GetDomainConfigList(DomainConfigType.SMTPRelay, request.DomainId).Find(c => c.ConfigID == "EMAIL.SEND.DELIVERY.METHOD")?.ConfigValue;
                    // Stored "SMTPC" matches deletedType "smtpc" because the comparison ignores
                    // case.
                    if (deletedType != null && string.Equals(deliveryMethod, deletedType, StringComparison.OrdinalIgnoreCase))
                    {
                        var effectiveSmtp = await _mediator.Send(new UpdateDomainSmtpConfigRequest
                        {
                            DomainId = request.DomainId,
                            Action = 3
                        });
                    }
                }
                catch (Exception ex)
                {
                    // The exception does not propagate. Only its message is placed in the
                    // response.
                    response.Message = ex.Message;
                }
            }

            return response;
        }
    }
}
