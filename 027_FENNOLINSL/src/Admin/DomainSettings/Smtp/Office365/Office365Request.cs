/*
 * Parameterless MediatR request whose handler returns stored Office 365 settings.
 */
using FENNOLIN.SL.Admin.DomainSettings.Smtp.ViewModels;
using global::MediatR;

namespace FENNOLIN.SL.Admin.DomainSettings.Smtp.Office365
{
    public class Office365Request : IRequest<Office365ViewModel>
    {
    }
}
