/*
 * Parameterless MediatR request whose handler returns stored MailGun settings.
 */
using FENNOLIN.SL.Admin.DomainSettings.Smtp.ViewModels;
using global::MediatR;

namespace FENNOLIN.SL.Admin.DomainSettings.Smtp.MailGun
{
    public class MailGunRequest : IRequest<MailGunViewModel>
    {
    }
}
